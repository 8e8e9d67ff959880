/*
 * Sells a skill reset through the item-experiment purchase flow. Enabling it activates the number
 * experiment and sets the offered item. RefreshAsk builds the asked item and price label from the
 * stats collector's reset cost. CheckPurchase verifies funds, spends diamonds or items, plays the
 * purchase sound, resets skills and reports the goal to an initialized variant.
 */
using UnityEngine;

public class SkillResetPurchase : ItemExperiment
{
	public StatsCollector stats;
	public NumberExperiment number;
	public UILabel price;
	
	public string askName;
	public byte askData;
	
	private int askCount;
	
	private void Awake()
	{
		stats = stats ?? GameObject.FindGameObjectWithTag("Settings").GetComponent<StatsCollector>();
	}
	
	public void OnEnable()
	{
		number.Activate();
		
		_offerItem = InvDatabase.CreateItem("Skill Reset", 0, 1);
	}
	
	private void OnDisable()
	{
		number.Deactivate();
	}
	
	public override void RefreshAsk()
	{
		// The price comes from stats; number.Value is only checked for being negative. askCount
		// stays 0 until this runs, so it must come before CanPurchase.
		askCount = stats.ResetSkillCost;
		price.text = askCount.ToString();
		
		_askItem = InvDatabase.CreateItem(askName, askData, askCount);
	}
	
	protected override void Start()
	{
		inventory = inventory ?? GameObject.FindGameObjectWithTag("Inventory").GetComponent<InventoryCollector>();
	}
	
	public override bool CanPurchase()
	{
		if (number.Value < 0)
		{
			Debug.LogWarning("Value: " + number.Value);
			return false;
		}
		
		// An ask in diamonds also passes when the DiamondManager balance covers askCount.
		if(inventory.CanRemove(askName, askData, askCount) ||
			(askName == "Diamond" && DiamondManager.value >= askCount))
			return true;
		
		if(askName == "Diamond")
			stats.GetComponent<Inventory>().ShowMoreDiamond();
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
		
		if(!NGUITools.mute)
			GameObject.FindWithTag("PurchaseSounds").audio.Play();
		
		stats.ResetSkillsPurchase();
	}
	
	public override void CheckPurchase()
	{
		if(CanPurchase())
		{
			Purchase();
			
			ABTestingVariant par = number.Variant;
			// The goal value is the asked count, which is the price paid.
			if(par != null && par.DidInit)
				par.TrackGoal("Purchased", _askItem.count);
		}
	}
}
