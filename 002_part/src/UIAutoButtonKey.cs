/*
 * Keyboard and gamepad navigation between buttons. Each key names the button that the arrow keys
 * move to from it. While this button is the selected object, an arrow key selects the neighbour
 * in that direction, skipping none: a missing, hidden or disabled neighbour keeps the selection.
 * currentDefault is the button a window selects when it opens; a button marked defaultSelected
 * makes itself the default when it is enabled.
 */
using UnityEngine;

public class UIAutoButtonKey : MonoBehaviour
{
	public static UIAutoButtonKey currentDefault;

	public UIAutoButtonKey upTarget;
	public UIAutoButtonKey downTarget;
	public UIAutoButtonKey leftTarget;
	public UIAutoButtonKey rightTarget;
	public bool defaultSelected;

	void OnEnable()
	{
		if (defaultSelected) currentDefault = this;
	}

	void Update()
	{
		if (UICamera.selectedObject != gameObject) return;
		if (Input.GetKeyDown(KeyCode.UpArrow)) ActivateKey(KeyCode.UpArrow);
		else if (Input.GetKeyDown(KeyCode.DownArrow)) ActivateKey(KeyCode.DownArrow);
		else if (Input.GetKeyDown(KeyCode.LeftArrow)) ActivateKey(KeyCode.LeftArrow);
		else if (Input.GetKeyDown(KeyCode.RightArrow)) ActivateKey(KeyCode.RightArrow);
	}

	public void Select()
	{
		UICamera.selectedObject = gameObject;
		UICustomCursor.SetPosition(gameObject);
	}

	public void ActivateKey(KeyCode key)
	{
		UIAutoButtonKey target = null;
		switch (key)
		{
			case KeyCode.UpArrow: target = upTarget; break;
			case KeyCode.DownArrow: target = downTarget; break;
			case KeyCode.LeftArrow: target = leftTarget; break;
			case KeyCode.RightArrow: target = rightTarget; break;
		}
		if (target != null && target.enabled && target.gameObject.activeInHierarchy) target.Select();
	}
}
