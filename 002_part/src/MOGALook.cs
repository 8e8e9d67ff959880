/*
 * Look with a MOGA controller's right stick, which the controller reports as the "Right Stick X"
 * and "Right Stick Y" axes; it runs only while a MOGA controller is connected.
 */
using UnityEngine;

public class MOGALook : InputLook
{
	protected override Vector2 GetDelta(out bool update, out float deltaTime) {
		update = MogaManager.isMogaConnected;
		deltaTime = Time.deltaTime;
		return new Vector2(Input.GetAxis("Right Stick X"), -Input.GetAxis("Right Stick Y")) * deltaTime * 30;
	}

	void Update() {
		UpdateInput();
	}
}
