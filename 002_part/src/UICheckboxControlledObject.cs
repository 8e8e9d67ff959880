/*
 * Shows or hides a target game object to match a checkbox, optionally inverted, syncing from the
 * checkbox's current state on every enable and afterwards on each OnActivate message.
 */
using UnityEngine;

/// <summary>
/// Activates or deactivates the target game object based on the checkbox state.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Checkbox Controlled Object")]
public class UICheckboxControlledObject : MonoBehaviour
{
	public GameObject target;
	public bool inverse = false;

	void OnEnable()
	{
		UICheckbox cb = GetComponent<UICheckbox>();

		if (cb != null)
		{
			OnActivate(cb.isChecked);
		}
	}

	void OnActivate (bool isActive)
	{
		if (target != null)
		{
			NGUITools.SetActive(target, inverse ? !isActive : isActive);
			// The nearest panel above the target is refreshed after the change.
			UIPanel panel = NGUITools.FindInParents<UIPanel>(target);
			if (panel != null) panel.Refresh();
		}
	}
}
