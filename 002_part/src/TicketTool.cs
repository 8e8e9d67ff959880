/*
 * Shows the hand tool and use button while enabled and hides the button when disabled. UseButton
 * calls inventoryCollector.Consume and logs "Ticket Used".
 */
using UnityEngine;

public class TicketTool : MonoBehaviour
{
	public InventoryCollector inventoryCollector;

	public GameObject useButton;
	
	public GameObject handTool;
	
	void OnEnable()
	{
		if(handTool!= null)
		{
			handTool.SetActive(true);
			handTool.SendMessage("Enable", SendMessageOptions.DontRequireReceiver);
		}
		if(useButton != null)
		useButton.SetActive(true);
	}

	void OnDisable()
	{
		if(handTool!= null)
		{
			// Disable is broadcast to the hand tool's children as well, while Enable is sent only
			// to the hand tool object itself.
			handTool.BroadcastMessage("Disable", SendMessageOptions.DontRequireReceiver);
		}
		if(useButton != null)
		useButton.SetActive(false);
	}
	
	public void UseButton()
	{
		Debug.Log("TICKET: Requesting ad");

			inventoryCollector.Consume();
			Analytics.LogEvent("Ticket Used");
	}
}
