/*
 * Maps the Quick Slot 5, 6 and 7 buttons to left-clicks on child slots 0, 1 and 2. Input is
 * ignored while an inventory window is open.
 */
using UnityEngine;

public class UIBagSlotStorage : UIItemStorage
{
	private Inventory settings;

	private void ClickItem(int index)
	{
		Debug.Log("Pressing quick slot " + index);
		GameObject gameObject = base.transform.GetChild(index).gameObject;
		if (gameObject != null)
		{
			gameObject.SendMessage("OnLeftClick");
		}
	}

	private void Update()
	{
		// Looks up the Settings-tagged Inventory once per frame until it is found.
		if (settings == null)
		{
			GameObject settingsObject = GameObject.FindWithTag("Settings");
			settings = (settingsObject != null) ? settingsObject.GetComponent<Inventory>() : null;
		}
		if (!(settings != null) || settings.isWindowOpen())
		{
			return;
		}
		if (Input.GetButtonUp("Quick Slot 5"))
		{
			ClickItem(0);
		}
		if (Input.GetButtonUp("Quick Slot 6"))
		{
			ClickItem(1);
		}
		if (Input.GetButtonUp("Quick Slot 7"))
		{
			ClickItem(2);
		}
	}
}
