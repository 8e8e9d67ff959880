/*
 * Completes when the player reaches a target level. The current level is read as playerExp.curLvl
 * plus one, so curLvl 4 counts as level 5. Every level-up calls Activate, and Verify checks the
 * target and drops the level-up listener once it is met.
 */
using UnityEngine;
public sealed class AchieveLevel : AchieveOption
{
	int level;

	public AchieveLevel( AchieveXml.Player playerXml, Achievement achieve )
		: base( achieve )
	{
		level = playerXml.level;
	}

	public override string GetDesc()
	{
		return T.Achievements("Reach Level {0}.", level.ToString());
	}

	public override void SetBar( UIFilledSprite bar, UILabel count )
	{
		AchievementManager manager = AchievementManager.instance;
		// Clamped to the target. For example, target 10 at level 12 shows 10/10.
		int cur = Mathf.Min( level, manager.playerExp.curLvl+1 );
		bar.fillAmount = (float)cur/level;
		count.text = cur+"/"+level;
	}

	public override void Start()
	{
		AchievementManager manager = AchievementManager.instance;
		manager.playerExp.OnLevelUp -= OnLevelUp;
		manager.playerExp.OnLevelUp += OnLevelUp;
	}

	void OnLevelUp( int lvl )
	{
		Activate();
	}

	public override bool Verify()
	{
		AchievementManager manager = AchievementManager.instance;
		bool complete = (manager.playerExp.curLvl+1) >= level;
		if (complete)
		{
			manager.playerExp.OnLevelUp -= OnLevelUp;
		}
		return complete;
	}
}
