// Stand-in of the UIJoystick touch joystick (an NGUI add-on): its position is the stick's offset from centre, -1 to 1 on each axis.
using UnityEngine;

public class UIJoystick : MonoBehaviour
{
	/// <summary>Drag distance, in screen pixels, that moves the stick fully over.</summary>
	public float radius = 50f;
	/// <summary>Whether the stick's centre moves to where the press lands; the position is measured from the press either way.</summary>
	public bool centerOnPress = true;
	/// <summary>The stick's offset from centre, within the unit circle: what the controls read as input.</summary>
	public Vector2 position;

	bool pressed;
	Vector2 dragged;

	/// <summary>A press grips the stick at centre; letting go springs it back.</summary>
	public void OnPress(bool isPressed)
	{
		pressed = isPressed;
		dragged = Vector2.zero;
		position = Vector2.zero;
	}

	/// <summary>A drag of the pressed stick by delta screen pixels.</summary>
	public void OnDrag(Vector2 delta)
	{
		if (!pressed)
			return;
		dragged += delta;
		position = dragged / radius;
		if (position.sqrMagnitude > 1f)
			position = position.normalized;
	}

	/// <summary>A disabled stick lets go.</summary>
	public void OnDisable()
	{
		OnPress(false);
	}
}
