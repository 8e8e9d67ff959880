/*
 * Sells extra storage rows at a price set by a number experiment. Enabling it activates the
 * experiment and fixes the price, offer and ask. CheckPurchase checks funds and spends diamonds or
 * items, then unlocks unlockCount in storage, refreshes the row display, saves character prefs and
 * logs analytics. After that it reports the goal and hides this object.
 */
using UnityEngine;

public class StorageRowPurchase : ItemExperiment
{
	public StorageLockedRows rows;
	public InventoryStorage storage;
	public int unlockCount;
	public NumberExperiment number;
	public UILabel price;
	
	public string askName;
	public byte askData;
	
	private int askCount;
	
	public void OnEnable()
	{
		number.Activate();
		
		// Truncated toward zero, so 12.7 becomes 12; the price is read once per enable, and later
		// experiment changes appear only after re-enabling.
		askCount = (int)number.Value;
		price.text = askCount.ToString();
		
		_offerItem = InvDatabase.CreateItem("Storage Row", 0, 1);
		
		_askItem = InvDatabase.CreateItem(askName, askData, askCount);
	}
	
	private void OnDisable()
	{
		number.Deactivate();
	}
	
	protected override void Start()
	{
		// Falls back to the rows' storage; Purchase needs one of the two.
		storage = storage ?? rows.storage;
		inventory = inventory ?? GameObject.FindGameObjectWithTag("Inventory").GetComponent<InventoryCollector>();
	}
	
	public override bool CanPurchase()
	{
		// A negative experiment value blocks the purchase before any funds are checked.
		if (number.Value < 0)
		{
			Debug.LogWarning("Value: " + number.Value);
			return false;
		}
		
		if(inventory.CanRemove(askName, askData, askCount) ||
			(askName == "Diamond" && DiamondManager.value >= askCount))
			return true;
		
		if(askName == "Diamond")
			GameObject.FindWithTag("Settings").GetComponent<Inventory>().ShowMoreDiamond();
		else
			Notify.Notification("You don't have enough " + askName + ".", Color.green, 2f);
		
		return false;
	}
	
	public override void Purchase()
	{
		if(askName == "Diamond")
			DiamondManager.Spend(askCount);
		else
			inventory.Remove(askName, askData, askCount);
		
		storage.Unlock(unlockCount);
		
		if(!NGUITools.mute)
			GameObject.FindWithTag("PurchaseSounds").audio.Play();
		
		if(rows != null)
			rows.Refresh();
		
		// Saves after spending and unlocking, so both are stored together.
		CharPrefs.Current().Save();
		Analytics.LogEvent("Purchased Storage Row",
							"offerName:" + _offerItem.name,
							"offerData:" + _offerItem.data,
							"offerCount:" + _offerItem.count,
							"askName:" + _askItem.name,
							"askData:" + _askItem.data,
							"askCount:" + _askItem.count);
	}
	
	public override void CheckPurchase()
	{
		if(CanPurchase())
		{
			Purchase();
			
			ABTestingVariant par = number.Variant;
			if(par != null && par.DidInit)
				par.TrackGoal("Purchased", _askItem.count);
			
			// Hides the offer after one purchase; OnEnable rebuilds its price the next time it is
			// shown.
			gameObject.SetActive(false);
		}
	}
}
