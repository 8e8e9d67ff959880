/*
 * Mirrors a checkbox's state onto one behaviour's enabled flag, optionally inverted. With a
 * UICheckbox on the same object, Start subscribes to its state-change delegate; without one, the
 * OnActivate message does the forwarding.
 */
using UnityEngine;

/// <summary>
/// Similar to UIButtonActivate, but only sets the 'enabled' field on the target component, rather than the game object.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Checkbox Controlled Component")]
public class UICheckboxControlledComponent : MonoBehaviour
{
	public MonoBehaviour target;
	public bool inverse = false;

	/// <summary>
	/// Set once subscribed, so the OnActivate message is ignored and each change applies only once.
	/// </summary>
	bool mUsingDelegates = false;
	
	void Start ()
	{
		UICheckbox cb = GetComponent<UICheckbox>();

		if (cb != null)
		{
			mUsingDelegates = true;
			cb.onStateChange += OnActivateDelegate;
		}
	}

	void OnActivateDelegate (bool isActive)
	{
		if (enabled && target != null)
		{
			target.enabled = inverse ? !isActive : isActive;
		}
	}

	void OnActivate (bool isActive)
	{
		if (!mUsingDelegates)
		{
			OnActivateDelegate(isActive);
		}
	}
}
