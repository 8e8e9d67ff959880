/*
 * Reads the other supported gamepad layout through the input manager: its buttons as joystick
 * buttons, its d-pad as the "DPad Y" axis, whose "up released" flag compares this frame with the
 * last.
 */
using UnityEngine;

public static class RapeController
{
	public enum Button { A = 0, B = 1, X = 2, Y = 3, L = 4, R = 5, Back = 6, Start = 7, Static = 8 }

	public static bool GetButtonUp(Button button) {
		return Input.GetKeyUp(KeyCode.JoystickButton0 + (int)button);
	}

	public static bool DPadUpUp {
		get {
			if (frame != Time.frameCount) {
				frame = Time.frameCount;
				previous = current;
				current = Input.GetAxis("DPad Y");
			}
			return previous > 0.5f && current <= 0.5f;
		}
	}

	private static int frame = -1;
	private static float current, previous;
}
