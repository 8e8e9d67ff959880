/*
 * Reads an Xbox-layout gamepad through the input manager: face buttons, bumpers, back/start and
 * stick clicks as joystick buttons 0..9, the right stick and the d-pad as axes. The d-pad has no
 * buttons, so its "released" flags compare this frame's axes with the last frame's.
 */
using UnityEngine;

public static class XboxController
{
	public enum Button { A = 0, B = 1, X = 2, Y = 3, BumperLeft = 4, BumperRight = 5, Back = 6, Start = 7, LeftStick = 8, RightStick = 9 }

	public static float JoystickRightX {
		get { return Input.GetAxis("Right Stick X"); }
	}

	public static float JoystickRightY {
		get { return Input.GetAxis("Right Stick Y"); }
	}

	public static bool GetButton(Button button) {
		return Input.GetKey(KeyCode.JoystickButton0 + (int)button);
	}

	public static bool GetButtonUp(Button button) {
		return Input.GetKeyUp(KeyCode.JoystickButton0 + (int)button);
	}

	public static bool DPadUpUp { get { Sample(); return previous.y > 0.5f && current.y <= 0.5f; } }
	public static bool DPadDownUp { get { Sample(); return previous.y < -0.5f && current.y >= -0.5f; } }
	public static bool DPadLeftUp { get { Sample(); return previous.x < -0.5f && current.x >= -0.5f; } }
	public static bool DPadRightUp { get { Sample(); return previous.x > 0.5f && current.x <= 0.5f; } }

	private static int frame = -1;
	private static Vector2 current, previous;

	private static void Sample() {
		if (frame == Time.frameCount)
			return;
		frame = Time.frameCount;
		previous = current;
		current = new Vector2(Input.GetAxis("DPad X"), Input.GetAxis("DPad Y"));
	}
}
