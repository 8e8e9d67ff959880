/*
 * One store slot that shows an offered item and its price, asks for confirmation and completes the
 * trade. Entries written into _offerItem and _askItem are built into display items on enable and
 * then cleared, so new entries apply on the next enable. VerifyPurchase opens the settings dialog,
 * which sends CheckPurchase back to this object. CheckPurchase tests funds and inventory room;
 * Purchase then spends the price, collects the offer, saves and logs.
 */
using UnityEngine;

public class StoreItem : MonoBehaviour
{
	public InventoryCollector inventory;
	public Inventory settings;
	
	public string description;
	
	[SerializeField]
	private DisplayCount display;
	
	public InvDatabase.GameItem _offerItem;
	
	[SerializeField]
	private UISprite offerIcon;
	[SerializeField]
	private UILabel offerLabel;
	
	public InvDatabase.GameItem _askItem;
	
	[SerializeField]
	private UISprite askIcon;
	[SerializeField]
	private UILabel askLabel;
	
	/// <summary>
	/// Built display items that CanPurchase and Purchase read, so OnEnable or ShowItem must set
	/// them first.
	/// </summary>
	private InvGameItem offerItem;
	private InvGameItem askItem;
	
	private int countByClick = 1;
	private int diamondPrice;
	
	private void Start()
	{
		inventory = inventory ?? GameObject.FindGameObjectWithTag("Inventory").GetComponent<InventoryCollector>();
		settings = settings ?? GameObject.FindWithTag("Settings").GetComponent<Inventory>();
	}
	
	private void OnEnable()
	{
		if(_offerItem != null)
		{
			InvGameItem item = InvDatabase.CreateItem(_offerItem);
			// Count is scaled by durability, e.g. count 3 with durability 5 becomes 15.
			item.count *= item.durability;
			UpdateOffer(item, offerIcon, offerLabel);
			
			// Clearing the entry stops a later enable from rebuilding it, while the built items
			// stay in place.
			_offerItem = null;
		}
		
		if(_askItem != null)
		{
			InvGameItem item = InvDatabase.CreateItem(_askItem);
			item.count *= item.durability;
			UpdateAsk(item, askIcon, askLabel);
			
			_askItem = null;
		}
	}
	
	// The store book's rows: an item sold countByClick at a time for its price in diamonds.
	private void SetCountByClick(int count)
	{
		countByClick = count;
	}
	
	private void SetDiamondPrice(int diamonds)
	{
		diamondPrice = diamonds;
	}
	
	private void ShowItem(InvGameItem item)
	{
		// Offers countByClick units scaled by durability for diamondPrice diamonds; without the
		// setters, the defaults 1 and 0 apply.
		UpdateOffer(InvDatabase.CreateItem(item.baseItem, item.data, countByClick * item.durability), offerIcon, offerLabel);
		UpdateAsk(InvDatabase.CreateItem("Diamond", 0, diamondPrice), askIcon, askLabel);
	}
	
	private void VerifyPurchase()
	{
		// The dialog receives this game object so its purchase button can send CheckPurchase back
		// here.
		settings.ShowVerifyPurchase(gameObject, offerItem, askItem, description);
		
		Analytics.LogEvent("Verify NPC Purchase",
							"offerName:" + offerItem.name,
							"offerData:" + offerItem.data,
							"offerCount:" + offerItem.count,
							"askName:" + askItem.name,
							"askData:" + askItem.data,
							"askCount:" + askItem.count);
	}
	
	private bool CanPurchase()
	{
		// The ask passes if the inventory holds it or, for diamonds, if the balance covers the
		// count; the offer must also fit in the inventory.
		if(inventory.CanRemove(askItem) ||
			(askItem.name == "Diamond" && DiamondManager.value >= askItem.count))
		{
			if(inventory.CanCollect(offerItem))
				return true;
			else
			{
				Analytics.LogEvent("Purchased Item Failed",
								"offerName:" + offerItem.name,
								"offerData:" + offerItem.data,
								"offerCount:" + offerItem.count,
								"askName:" + askItem.name,
								"askData:" + askItem.data,
								"askCount:" + askItem.count);
				Notify.Notification(T.UI("Not enough room in inventory."), Color.red, 2f);
			}
		}
		else
		{
			// Lacking diamonds opens the more-diamonds screen instead of showing a notice.
			if(askItem.name == "Diamond")
				GameObject.FindWithTag("Settings").GetComponent<Inventory>().ShowMoreDiamond();
			else
				Notify.Notification(T.UI("You don't have enough {0}.", askItem.name), Color.red, 2f);
		}
		
		return false;
	}
	
	/// <summary>
	/// Spends and collects without checks of its own, so CanPurchase must pass first.
	/// </summary>
	public virtual void Purchase()
	{
		if(askItem.name == "Diamond")
			DiamondManager.Spend(askItem.count);
		else
			inventory.Remove(askItem.name, askItem.data, askItem.count);
		
		inventory.Collect(offerItem.name, offerItem.data, offerItem.count);
		
		if(!NGUITools.mute)
			GameObject.FindWithTag("PurchaseSounds").audio.Play();
		
		CharPrefs.Current().Save();
		Analytics.LogEvent("Purchased Item",
							"offerName:" + offerItem.name,
							"offerData:" + offerItem.data,
							"offerCount:" + offerItem.count,
							"askName:" + askItem.name,
							"askData:" + askItem.data,
							"askCount:" + askItem.count);
	}
	
	public virtual void CheckPurchase()
	{
		if(CanPurchase())
		{
			Purchase();
			
			display.Refresh();
			Notify.Notification(T.UI("Purchase successful!"), Color.green, 2f);
		}
	}
	
	private void UpdateOffer(InvGameItem item, UISprite icon, UILabel count)
	{
		if(item != null)
		{
			offerItem = item;
			icon.atlas = item.iconAtlas;
			icon.spriteName = item.iconName;
			icon.color = item.color;
			icon.enabled = true;

			int num = item.stackCount;
			// The offer count is hidden for a single unit.
			count.text = "X " + num;
			count.enabled = num > 1;
		}
		else
		{
			Debug.LogWarning("STORE ITEM: Offer invalid");
			icon.enabled = false;
			count.enabled = false;
		}
	}
	
	private void UpdateAsk(InvGameItem item, UISprite icon, UILabel count)
	{
		if(item != null)
		{
			askItem = item;
			icon.atlas = item.iconAtlas;
			icon.spriteName = item.iconName;
			icon.color = item.color;
			icon.enabled = true;
			
			int num = item.stackCount;
			count.text = "" + num;
			count.enabled = true;
			
			// special case: diamond
			if(item.name == "Diamond")
			{
				// Diamond prices get a blue label with a white outline, others white with black.
				count.color = new Color(43f/255f, 101f/255f, 160f/255f);
				count.effectColor = Color.white;
			}
			else
			{
				count.color = Color.white;
				count.effectColor = Color.black;
			}
		}
		else
		{
			Debug.LogWarning("STORE ITEM: Ask invalid");
			icon.enabled = false;
			count.enabled = false;
		}
	}
}
