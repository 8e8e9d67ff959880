/*
 * Links the hue bar to the picker. SetColor moves the drag point to the hue on x, and dragging
 * broadcasts the drag x as SetHue to the parent and all its children.
 */
using UnityEngine;

public class ColorHuePicker : MonoBehaviour {
	void SetColor (HSBColor color)
	{
		SendMessage ("SetDragPoint", new Vector3(color.h, 0, 0));
	}

	
	void OnDrag (Vector3 point)
	{
		transform.parent.BroadcastMessage ("SetHue", point.x);
	}
}
