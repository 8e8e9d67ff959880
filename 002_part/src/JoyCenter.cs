/*
 * Snaps a joystick thumb onto the z = 0 plane, and on press moves it to the touch point and hands
 * the touch to the joystick so the drag that follows drives it.
 */
using UnityEngine;

public class JoyCenter : MonoBehaviour
{
	public Transform t;
	public UIJoystick joy;
	public GameObject collider;
	
	public void OnEnable()
	{
		NormilizeJoyMovement();
	}
	
	public void NormilizeJoyMovement()
	{
		if (t != null)
		{
			Vector3 vec3 = t.position;
			vec3.z = 0;
			Vector3 pos = t.parent.position;
			Vector3 resVec = vec3 - pos;
			vec3 = pos + resVec;
			t.position = vec3;
		}
	}
	
	public void OnPress(bool pressed)
	{
		if (pressed && t != null)
		{
			// GetPoint(0) is the ray origin; subtracting and re-adding the parent position cancels
			// out, so only z is changed, to 0.
			Ray ray = UICamera.currentCamera.ScreenPointToRay((Vector3)UICamera.lastTouchPosition);
			float rayNumber = 0f;
			Vector3 vec3 = ray.GetPoint(rayNumber);
			vec3.z = 0;
			Vector3 pos = t.parent.position;
			Vector3 resVec = vec3 - pos;
			vec3 = pos + resVec;
			t.position = vec3;
			if (joy != null) 
			{
				UICamera.currentTouch.pressed = collider;
				UICamera.currentTouch.dragged = collider;
				joy.OnPress(true);
			}
		}
	}
}
