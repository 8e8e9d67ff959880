/*
 * Keeps a sky sphere centered on the player while rolling it about its x axis, optionally easing
 * toward the player with SmoothDamp, and freezes while Inventory.isPaused is set.
 */
using UnityEngine;

public class SphereSky : MonoBehaviour {

	const float SMOOTH_TIME = 0.3f;
	public bool useSmoothing;
	public float rotationAmount = 50;
	public Transform player;
	Vector3 velocity;
	Transform t;
	float time;
	
	void Start()
	{
		t = transform;
	}
	
	void Awake()
	{
		velocity = new Vector3(0.5f, 0.5f, 0.5f);
		time = Time.time;
	}
 
	void LateUpdate()
	{
		if (Inventory.isPaused)
			return;
		
		time += Time.deltaTime;
		Vector3 targetPosition = Vector3.zero;
		if (useSmoothing)
		{
			targetPosition.x = Mathf.SmoothDamp(t.position.x, player.position.x, ref velocity.x, SMOOTH_TIME);
			targetPosition.y = Mathf.SmoothDamp(t.position.y, player.position.y, ref velocity.y, SMOOTH_TIME);
			targetPosition.z = Mathf.SmoothDamp(t.position.z, player.position.z, ref velocity.z, SMOOTH_TIME);
		}
		else
		{
			targetPosition.x = player.position.x;
			targetPosition.y = player.position.y;
			targetPosition.z = player.position.z;
		}
		// time starts at Time.time and grows each frame; Slerp clamps it to 1, so once it reaches
		// 1 the sphere lands on the target every frame.
		transform.position = Vector3.Slerp(transform.position, targetPosition, time);
		t.transform.Rotate (rotationAmount * Time.deltaTime, 0.0f, 0.0f);
	}
}
