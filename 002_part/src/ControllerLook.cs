using UnityEngine;

/// <summary>
/// Allows look control based on the controller's right stick.
/// </summary>
[AddComponentMenu("Camera-Control/Controller Look")]
public class ControllerLook : InputLook  {
	// Virtual Method
	protected override Vector2 GetDelta(out bool update, out float deltaTime)
	{
		update = true;
		deltaTime = Time.fixedDeltaTime;

		Vector2 input = new Vector2(XboxController.JoystickRightX, -XboxController.JoystickRightY) * deltaTime * 30;

		return input;
	}
	
	public void FixedUpdate(){
		UpdateInput();
	}
}
