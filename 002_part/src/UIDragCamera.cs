/*
 * Forwards press, drag and scroll from a widget to a UIDraggableCamera, ignoring events while this
 * component is disabled or its object inactive. The camera comes from the inspector, from a hidden
 * serialized target, or from the nearest parent.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to an object will forward the drag information to the parent UIDraggableCamera.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/Interaction/Drag Camera")]
public class UIDragCamera : IgnoreTimeScale
{
	public UIDraggableCamera draggableCamera;

	[HideInInspector]
	[SerializeField] Component target;

	void Awake ()
	{
		if (target != null)
		{
			if (draggableCamera == null)
			{
				draggableCamera = target.GetComponent<UIDraggableCamera>();
				// A camera component is added to the target's object when none exists.
				if (draggableCamera == null) draggableCamera = target.gameObject.AddComponent<UIDraggableCamera>();
			}
			// Cleared so this conversion runs once; the result persists in draggableCamera.
			target = null;
		}
		else if (draggableCamera == null) draggableCamera = NGUITools.FindInParents<UIDraggableCamera>(gameObject);
	}

	void OnPress (bool isPressed)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null)
		{
			draggableCamera.Press(isPressed);
		}
	}

	void OnDrag (Vector2 delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null)
		{
			draggableCamera.Drag(delta);
		}
	}

	void OnScroll (float delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null)
		{
			draggableCamera.Scroll(delta);
		}
	}
}
