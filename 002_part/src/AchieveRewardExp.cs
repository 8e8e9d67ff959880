using UnityEngine;
/// <summary>
/// Grants a fixed amount of experience when activated, and shows the amount as a "+N Exp" label
/// built from a prefab.
/// </summary>
public sealed class AchieveRewardExp : AchieveReward
{
	int exp;
	public AchieveRewardExp( AchieveXml.Reward rewardXml )
	{
		exp = rewardXml.exp;
	}

	public override void Activate()
	{
		AchievementManager.instance.playerExp.AddjustCurrentExperience( exp );
		Debug.Log("ACHIEVE REWARD: +"+exp+" Exp");
	}

	public override void CreateDrawable( Transform parent )
	{
		AchievementManager manager = AchievementManager.instance;
		GameObject obj = GameObject.Instantiate( manager.rewardExpPrefab ) as GameObject;
		// The prefab is parented under the given transform, and its scale is reset to one so it
		// keeps its intended size.
		obj.transform.parent = parent;
		obj.transform.localScale = Vector3.one;
		
		UILabel title = obj.GetComponent<UILabel>();
		title.text = "+"+exp+" "+T.UI("Exp");
		// The prefab's own UIPanel is removed so the label is no longer drawn by a separate panel
		// of its own.
		Component.Destroy( obj.GetComponent<UIPanel>() );
	}
}
