/*
 * Coroutine started on each enable that rebuilds a table with one QuestEntry per active quest,
 * repositions it and, after the frame ends, activates every child.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Simple script showing how to dynamically fill the grid with items.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Item Storage")]
[RequireComponent(typeof(UITable))]
public class UIQuestsStorage : MonoBehaviour {

	public QuestEntry template;

	private UITable table;

	IEnumerator ReloadQuests ()
	{
		Helper.DestroyChildren(gameObject);
		
		if (template != null)
		{
            foreach (Quest quest in QuestManager.instance.activeQuests)
            {
                QuestEntry entry = Instantiate(template) as QuestEntry;

			    entry.transform.parent = transform;
			    entry.transform.localScale = Vector3.one;

                entry.ShowQuest(quest);
            }

			if(table != null)
                table.Reposition();
			// Children are activated only after waiting for the end of the frame in which they
			// were laid out.
			yield return new WaitForEndOfFrame();
			foreach (Transform trans in transform)
				trans.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Caches the table in Awake, which Unity runs before OnEnable starts the reload.
	/// </summary>
	void Awake ()
	{
		table= GetComponent<UITable>();
	}
	
	void OnEnable ()
	{
		StartCoroutine(ReloadQuests());
	}
}
