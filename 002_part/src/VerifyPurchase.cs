/*
 * Confirmation dialog that shows an offered item and its price and remembers the object that
 * asked. Activate fills or hides the offer and ask widgets. Purchase closes the dialog through
 * settings and sends CheckPurchase to the remembered object, which does its own checks.
 */
using UnityEngine;

public class VerifyPurchase : MonoBehaviour
{
	public Inventory settings;
	public UISprite offerIcon;
	public UILabel offerName;
	public UILabel offerDesc;
	public UISprite askIcon;
	public UILabel askCost;
	public GameObject purchaseButton;
	
	private GameObject reference;
	
	private void Start()
	{
		settings = settings ?? GameObject.FindWithTag("Settings").GetComponent<Inventory>();
	}
	
	public void Activate(GameObject reference, InvGameItem offerItem, InvGameItem askItem, string desc)
	{
		this.reference = reference;
		
		if(offerItem != null)
		{
			offerIcon.atlas = offerItem.iconAtlas;
			offerIcon.spriteName = offerItem.iconName;
			offerIcon.color = offerItem.color;
			
			offerName.text = offerItem.itemName;
			// A custom description is translated through T.Items; without one, the item's own
			// description is used.
			offerDesc.text = string.IsNullOrEmpty(desc) ? offerItem.itemDesc : T.Items(desc);
			
			offerIcon.enabled = true;
			offerName.enabled = true;
			offerDesc.enabled = true;
		}
		else
		{
			offerIcon.enabled = false;
			offerName.enabled = false;
			offerDesc.enabled = false;
		}
		
		if(askItem != null)
		{
			// A negative price hides the button and leaves the price widgets from the previous
			// call unchanged.
			if(askItem.count < 0)
			{
				purchaseButton.SetActive(false);
				return;
			}
			
			purchaseButton.SetActive(true);
			askIcon.atlas = askItem.iconAtlas;
			askIcon.spriteName = askItem.iconName;
			askIcon.color = askItem.color;
			
			askCost.text = askItem.count.ToString();
			
			// special case: diamond
			if(askItem.name == "Diamond")
			{
				askCost.color = new Color(43f/255f, 101f/255f, 160f/255f);
				askCost.effectColor = Color.white;
			}
			else
			{
				askCost.color = Color.white;
				askCost.effectColor = Color.black;
			}
		}
		else
			purchaseButton.SetActive(false);
	}
	
	private void Purchase()
	{
		settings.CloseVerifyPurchase();
		// The reference needs a CheckPurchase method, as StoreItem and the purchase experiments
		// provide.
		reference.SendMessage("CheckPurchase");
	}
}
