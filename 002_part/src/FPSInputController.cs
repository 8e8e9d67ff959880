/*
 * Keyboard movement: the "Horizontal"/"Vertical" axes move the motor relative to where
 * playerCamera faces (yaw only), and the "Jump" button jumps. A vehicle or mount swaps motor and
 * playerCamera for its own while ridden.
 */
using UnityEngine;

public class FPSInputController : MonoBehaviour
{
	public CharacterMotor motor;
	public Transform playerCamera;

	void Update() {
		Vector3 direction = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
		if (direction.magnitude > 1f)
			direction.Normalize();
		Quaternion yaw = Quaternion.Euler(0, playerCamera.eulerAngles.y, 0);
		motor.SetInputMoveDirection(CharacterMotor.INPUT_KEYBOARD, yaw * direction);
		// Only changes of the button are passed on, so the touch jump button keeps its own hold.
		if (Input.GetButtonDown("Jump") || Input.GetButtonUp("Jump"))
			motor.SetInputJump(Input.GetButton("Jump"));
	}
}
