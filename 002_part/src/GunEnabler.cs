/*
 * While active, keeps the gun tool and the optional use button shown and sends the gun tool
 * Enable; on disable it broadcasts Disable and hides the button. Pressed forwards Shoot unless
 * multi-touch is on without a controller.
 */
using UnityEngine;

public class GunEnabler : MonoBehaviour
{
	public GameObject gunTool;

	public GameObject useButton;

	public void Pressed(Ray ray)
	{
		if (!Input.multiTouchEnabled || ControllerCheck.hasController)
		{
			this.gunTool.SendMessage("Shoot", SendMessageOptions.DontRequireReceiver);
		}
	}

	private void OnEnable()
	{
		this.gunTool.SetActive(true);
		this.gunTool.SendMessage("Enable", SendMessageOptions.DontRequireReceiver);
		if (this.useButton != null)
		{
			this.useButton.SetActive(true);
		}
	}

	private void OnDisable()
	{
		if (this.gunTool != null)
		{
			this.gunTool.BroadcastMessage("Disable", SendMessageOptions.DontRequireReceiver);
		}
		if (this.useButton != null)
		{
			this.useButton.SetActive(false);
		}
	}
}
