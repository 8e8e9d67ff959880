/*
 * Shows the assigned quest through the shared QuestManager instance.
 */
using UnityEngine;


public class QuestMenuSelect : MonoBehaviour
{
	public Quest quest;
	public UILabel title;

	public void Activate ()
	{
		QuestManager.instance.ShowQuest(this.quest, null);
	}
}
