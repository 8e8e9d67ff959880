/*
 * Defines what an achievement runs on completion. AchieveNotify shows its configured text,
 * translated, as a white notification for 2 seconds. AchieveReward is the base for claimable
 * rewards, which can draw themselves under a UI transform and be checked before they are granted.
 */
using System.Xml.Serialization;
using UnityEngine;

#region AchieveOption*
public abstract class AchieveAction
{
	public abstract void Activate();
	
	public virtual void OnDestroy() {}
}

public class AchieveNotify : AchieveAction
{
	protected string text;
	
	public AchieveNotify(AchieveXml.Notify notifyXml)
	{
		text = notifyXml.text;
	}

	public override void Activate()
	{
		Notify.Notification(T.Achievements(text), Color.white, 2f);
	}
}

public abstract class AchieveReward : AchieveAction
{
	public abstract void CreateDrawable(Transform parent);
	
	protected AchieveReward() {}
	
	public static AchieveReward Create(AchieveXml.Reward rewardXml)
	{
		// The checks run in order, so a reward that sets both recipe and item becomes a recipe
		// reward. An entry with no names and exp at zero or below returns null.
		if(!string.IsNullOrEmpty(rewardXml.recipe))
			return new AchieveRewardRecipe(rewardXml);
		if(!string.IsNullOrEmpty(rewardXml.item))
			return new AchieveRewardItem(rewardXml);
		if(rewardXml.exp > 0)
			return new AchieveRewardExp(rewardXml);
		else
		{
			Debug.LogWarning("ACHIEVE REWARD: Invalid reward type");
			return null;
		}
	}
	
	public override void OnDestroy() {}
	
	public virtual bool Verify() { return true; }
}
#endregion
