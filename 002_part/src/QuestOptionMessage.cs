/*
 * Moves the quest on to the step named in to, only when the option's actions return true.
 */
using UnityEngine;


public class QuestOptionMessage : MonoBehaviour
{
	public UILabel label;
	public Quest quest;
	public QuestOption option;
	[HideInInspector]
	public string to;

	public void AdvanceQuest ()
	{
		if (this.option.ActivateActions())
		{
			this.quest.Advance(this.to);
		}
	}
}
