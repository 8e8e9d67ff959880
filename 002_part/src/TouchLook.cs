/*
 * Touch look for phones: one finger on the screen drives both the look and the tool in hand. The
 * finger that lands first is followed until it lifts: its drag turns the player, and the tools
 * get Pressed with the ray under the finger when it lands, Firing while it stays down, and
 * Releasing as it lifts. With no finger down the tools get Looking along the crosshair ray.
 */
using UnityEngine;

public class TouchLook : InputLook
{
	private int finger = -1;
	private Touch touch;

	protected override Vector2 GetDelta(out bool update, out float deltaTime) {
		update = finger >= 0 && touch.phase == TouchPhase.Moved;
		deltaTime = update ? touch.deltaTime : Time.deltaTime;
		return update ? touch.deltaPosition : Vector2.zero;
	}

	void Update() {
		bool found = false;
		for (int i = 0; i < Input.touchCount; i++) {
			Touch t = Input.GetTouch(i);
			if (finger < 0 && t.phase == TouchPhase.Began)
				finger = t.fingerId;
			if (t.fingerId == finger) {
				touch = t;
				found = true;
				break;
			}
		}
		if (!found)
			finger = -1;

		UpdateInput();
		if (Inventory.isPaused || axes == RotationAxes.MouseY)
			return;
		if (finger < 0) {
			SendTools("Looking", Helper.GetCameraRay());
			return;
		}
		Ray ray = Camera.main.ScreenPointToRay(touch.position);
		if (touch.phase == TouchPhase.Began)
			SendTools("Pressed", ray);
		if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
			SendTools("Releasing", null);
			finger = -1;
		} else {
			SendTools("Firing", ray);
		}
	}
}
