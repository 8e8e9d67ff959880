/*
 * Forwards press, drag and scroll from a widget to a UIDraggablePanel, ignoring events while this
 * component is disabled or its object inactive. Drag is forwarded without its delta.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to an object will forward the drag information to the parent UIDraggablePanel.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/Interaction/Drag Panel Contents")]
public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	[HideInInspector]
	[SerializeField] UIPanel panel;

	void Awake ()
	{
		if (panel != null)
		{
			if (draggablePanel == null)
			{
				draggablePanel = panel.GetComponent<UIDraggablePanel>();
				// A draggable panel component is added to the panel's object when none exists.
				if (draggablePanel == null) draggablePanel = panel.gameObject.AddComponent<UIDraggablePanel>();
			}
			// Cleared so this conversion runs once; the result persists in draggablePanel.
			panel = null;
		}
	}

	void Start ()
	{
		// Falls back to the nearest parent only when neither the inspector nor Awake supplied a
		// panel.
		if (draggablePanel == null)
			draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
	}

	void OnPress (bool pressed)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggablePanel != null)
		{
			draggablePanel.Press(pressed);
		}
	}

	void OnDrag (Vector2 delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggablePanel != null)
		{
			draggablePanel.Drag();
		}
	}

	void OnScroll (float delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggablePanel != null)
		{
			draggablePanel.Scroll(delta);
		}
	}
}
