/*
 * Counts completed daily quests toward a target. Start seeds the tally from each daily quest's
 * times-completed total and listens to QuestManager's completion event. Each later daily
 * completion adds one and calls Activate, and Verify drops the listener once the target is
 * reached.
 */
using UnityEngine;
public class AchieveDaily : AchieveOption
{
	int count;
	int complete;

	public AchieveDaily( AchieveXml.Daily xml, Achievement achieve )
		: base( achieve )
	{
		count = xml.count;
	}

	public override string GetDesc()
	{
		return T.Achievements("Complete {0} daily quests.", count.ToString());
	}

	public override void SetBar( UIFilledSprite bar, UILabel count )
	{
		AchievementManager manager = AchievementManager.instance;
		bar.fillAmount = (float)complete/this.count;
		count.text = complete + "/" + this.count;
	}

	public override void Start()
	{
		QuestManager manager = QuestManager.instance;
		// Removing the handler first keeps a repeated Start from adding it twice.
		manager.OnQuestComplete -= OnQuestComplete;
		manager.OnQuestComplete += OnQuestComplete;
		
		// possible the player has already done a few daily quests
		foreach (Quest quest in manager.questsTitle.Values)
		{
			if (quest.isDaily)
			{
				complete += quest.timesCompleted;
			}
		}
	}

	void OnQuestComplete( Quest quest )
	{
		if (quest.isDaily)
		{
			complete++;
			Activate();
		}
	}

	public override bool Verify()
	{
		QuestManager manager = QuestManager.instance;
		bool complete = this.complete >= count;
		if (complete)
		{
			manager.OnQuestComplete -= OnQuestComplete;
		}
		return complete;
	}
}
