/*
 * Resets the drag panel's position when this object is clicked.
 */
using UnityEngine;


public class QuestResetScroll : MonoBehaviour
{
	public UIDraggablePanel dragPanel;

	private void OnClick()
	{
		this.dragPanel.ResetPosition();
	}
}
