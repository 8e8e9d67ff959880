/*
 * Shows a quest's title and builds its details under contents; on enable, it waits until the frame
 * ends, lays out the table, then starts the tween.
 */
using System.Collections;
using UnityEngine;


public class QuestEntry : MonoBehaviour
{
	public UILabel title;
	public TweenScale tween;
	public GameObject contents;

	public void ShowQuest (Quest quest)
	{
		this.title.text = quest.GetTitle();
		quest.CreateInfo(this.contents);
	}

    void OnEnable() 
    {
		this.StartCoroutine(this.Activate());
    }

	IEnumerator Activate ()
	{
		// The table is laid out only after this wait.
		yield return new WaitForEndOfFrame();
		this.contents.GetComponent<UITable>().Reposition();
		this.tween.enabled = true;
		yield break;
	}
}
