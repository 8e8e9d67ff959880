/*
 * Moves the character with a gamepad's left stick ("Horizontal"/"Vertical") relative to where
 * playerCamera faces, and jumps with button A. ControllerCheck enables it while a controller is
 * connected; a vehicle or mount swaps motor and playerCamera for its own while ridden.
 */
using UnityEngine;

public class MOGAInput : MonoBehaviour
{
	public CharacterMotor motor;
	public Transform playerCamera;
	public MogaManager moga;
	private bool jumping;

	void Update() {
		Vector3 direction = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
		if (direction.magnitude > 1f)
			direction.Normalize();
		Quaternion yaw = Quaternion.Euler(0, playerCamera.eulerAngles.y, 0);
		motor.SetInputMoveDirection(CharacterMotor.INPUT_CONTROLLER, yaw * direction);
		bool jump = XboxController.GetButton(XboxController.Button.A) ||
			(moga != null && moga.GetButton(MogaManager.KEYCODE_BUTTON_A));
		if (jump != jumping)
			motor.SetInputJump(jump);
		jumping = jump;
	}

	void OnDisable() {
		if (motor != null)
			motor.SetInputMoveDirection(CharacterMotor.INPUT_CONTROLLER, Vector3.zero);
	}
}
