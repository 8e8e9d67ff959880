/*
 * Sits on the object that holds the tools in the player's hand. Eating or drinking nudges the
 * hand (AddEatForce: a drop and a tilt towards the mouth), and the hand springs back to its rest
 * pose over the next frames.
 */
using UnityEngine;

public class HandTools : MonoBehaviour
{
	public float returnSpeed = 5f;

	private Vector3 restPosition;
	private Quaternion restRotation;

	void Start() {
		restPosition = transform.localPosition;
		restRotation = transform.localRotation;
	}

	public void AddEatForce(float force, float rotationForce) {
		transform.localPosition += new Vector3(0f, force, 0f);
		transform.localRotation *= Quaternion.Euler(rotationForce, 0f, 0f);
	}

	void Update() {
		float t = Time.deltaTime * returnSpeed;
		transform.localPosition = Vector3.Lerp(transform.localPosition, restPosition, t);
		transform.localRotation = Quaternion.Slerp(transform.localRotation, restRotation, t);
	}
}
