/*
 * Mouse look for the desktop: the "Mouse X"/"Mouse Y" axes turn the player, and the left button
 * works the tool in hand along the crosshair ray (Pressed, Firing while held, Releasing), while
 * the right button places (Pressed, then Placing on release). With no button down the tools get
 * Looking, so they can highlight what the player looks at.
 */
using UnityEngine;

public class MouseLook : InputLook
{
	protected override Vector2 GetDelta(out bool update, out float deltaTime) {
		update = true;
		deltaTime = Time.deltaTime;
		return new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
	}

	void Update() {
		UpdateInput();
		if (Inventory.isPaused || axes == RotationAxes.MouseY)
			return;
		Ray ray = Helper.GetCameraRay();
		if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
			SendTools("Pressed", ray);
		if (Input.GetMouseButton(0))
			SendTools("Firing", ray);
		else if (!Input.GetMouseButton(1) && !Input.GetMouseButtonUp(0) && !Input.GetMouseButtonUp(1))
			SendTools("Looking", ray);
		if (Input.GetMouseButtonUp(0))
			SendTools("Releasing", null);
		if (Input.GetMouseButtonUp(1))
			SendTools("Placing", null);
	}
}
