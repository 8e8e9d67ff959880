/*
 * Orbits this transform around target at a fixed distance, turned by the mouse axes, with pitch
 * clamped between yMinLimit and yMaxLimit. Start seeds yaw and pitch from the current rotation, so
 * the view does not jump on the first frame.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Orbit")]
public class OrbitCam : MonoBehaviour
{
	public Transform target;
	public float distance = 10f;
	public float xSpeed = 250f;
	public float ySpeed = 120f;
	public int yMaxLimit = 80;
	public int yMinLimit = -20;
	private float x;
	private float y;

	public static float ClampAngle (float angle, float min, float max)
	{
		// Wraps the angle by 360 once, then clamps it: -370 becomes -10, which stays inside -20 to
		// 80.
		if (angle < -360f) {
			angle += 360f;
		}
		
		if (angle > 360f) {
			angle -= 360f;
		}
		
		return Mathf.Clamp (angle, min, max);
	}
	
	public void LateUpdate ()
	{
		if (target != null) {
			x += Input.GetAxis ("Mouse X") * xSpeed * 0.02f;
			y -= Input.GetAxis ("Mouse Y") * ySpeed * 0.02f;
			y = ClampAngle (y, yMinLimit, yMaxLimit);

			Quaternion rotation = Quaternion.Euler (y, x, 0f);
			// Rotates a point distance units behind the origin, then offsets it by the target's
			// position.
			Vector3 position = rotation * new Vector3 (0f, 0f, -distance) + target.position;
			
			transform.rotation = rotation;
			transform.position = position;
		}
	}
	
	public void Start ()
	{
		Vector3 angle = transform.eulerAngles;
		x = angle.y;
		y = angle.x;
		
		if (rigidbody != null) {
			rigidbody.freezeRotation = true;
		}
	}
}
