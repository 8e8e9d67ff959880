/*
 * Resets the drag panel's position whenever this component is enabled.
 */
using UnityEngine;


public class QuestResetPosition : MonoBehaviour
{
    public UIDraggablePanel dragPanel;

    private void OnEnable()
    {
        this.dragPanel.ResetPosition();
    }
}
