using UnityEngine;
/// <summary>
/// Grants an item, or diamonds, as a reward. Verify checks that the reward can be received before
/// Activate hands it out.
/// </summary>
public sealed class AchieveRewardItem : AchieveReward
{
	InvGameItem item;

	public AchieveRewardItem( AchieveXml.Reward rewardXml )
	{
		InvBaseItem baseItem = InvDatabase.FindByName( rewardXml.item );
		// An unknown item name leaves item null. Verify then passes, and Activate and
		// CreateDrawable do nothing.
		if (baseItem == null)
		{
			Debug.LogWarning("ACHIEVE REWARD: Invalid item "+rewardXml.item);
			return;
		}

		item = InvDatabase.CreateItem( rewardXml.item, (byte)rewardXml.data, rewardXml.count );
	}

	public override bool Verify()
	{
		if (item == null)
		{
			return true;
		}

		// Diamonds go to DiamondManager rather than the collector, so they need no room check.
		if (item.name == "Diamond")
		{
			return true;
		}

		// The collector is asked for count times durability units. For example, 2 items at
		// durability 50 request 100.
		if (AchievementManager.instance.collector.CanCollect( item.name, item.data, item.count * item.durability ))
		{
			return true;
		}

		// The player is told the reward could not be collected, and false lets the caller hold the
		// reward back.
		Notify.Notification( T.Items("Collect_Failed", item.count.ToString(), item.itemName), Color.white, 2f );
		return false;
	}

	public override void Activate()
	{
		if (item == null)
			return;
		if (item.name == "Diamond")
		{
			DiamondManager.Award( item.count );
		}
		else
		{
			AchievementManager.instance.collector.Collect( item.name, item.data, item.count * item.durability );
		}
		Debug.Log("ACHIEVE REWARD: Item "+item.count+"x "+item.itemName);
	}

	public override void CreateDrawable( Transform parent )
	{
		if (item == null)
			return;
		AchievementManager manager = AchievementManager.instance;
		GameObject obj = GameObject.Instantiate( manager.rewardItemPrefab ) as GameObject;
		obj.transform.parent = parent;
		obj.transform.localScale = Vector3.one;
		
		QuestItemDisplay display = obj.GetComponent<QuestItemDisplay>();
		display.info = manager.itemDesc;
		display.item = item;
		display.color = Color.white;
		display.Activate();
		Component.Destroy( obj.GetComponent<UIPanel>() );
	}
}
