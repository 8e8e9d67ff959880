/*
 * Option that polls Verify every checkDelay while the quest stays on the step it started on. While
 * Verify holds it keeps waiting or, when an auto step is set, fires its actions and advances
 * there. The first failed check with no window open sends the quest to its fail step. Checks pause
 * while a window is open. A manual Activate advances to its target only when ActivateButton
 * returns false and ActivateActions returns true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestOptionFail : QuestOption
{
	protected string fail;
	protected bool autoAdvance;
	protected float checkDelay;
	protected bool autoActivate;
	
	public QuestOptionFail(QuestXml.Option optionsXml, Quest quest) : base(optionsXml, quest)
	{
		if(!string.IsNullOrEmpty(optionsXml.auto))
		{
			to = optionsXml.auto;
			autoAdvance = true;
		}

		fail = optionsXml.fail;
		checkDelay = optionsXml.check;
		autoActivate = true;
	}
	
	public override void Start()
	{
		base.Start();
		if(autoActivate)
			QuestManager.instance.StartCoroutine(AutoActivate());
	}
	
	public override bool Activate()
	{
		if(!ActivateButton() && ActivateActions() && !string.IsNullOrEmpty(to))
		{
			AdvanceQuest(to);
			return true;
		}
		
		return false;
	}
	
	public override bool ActivateActions()
	{
		if(autoActivate)
			return false;
		
		return base.ActivateActions();
	}
	
	IEnumerator AutoActivate()
	{
		string step = quest.StepID;
		autoActivate = false;
		yield return new WaitForEndOfFrame();
		while(true)
		{
			if(quest.StepID != step)
			{
				autoActivate = true;
				yield break;
			}
			
			if(!QuestManager.instance.WindowOpen())
			{
				bool verified = Verify();
				if(verified)
				{
					// The step is checked again after Verify, before anything advances.
					if(quest.StepID != step)
					{
						autoActivate = true;
						yield break;
					}
					if(autoAdvance)
					{
						foreach(QuestOptionNode action in actions)
							action.Activate();
							
						autoActivate = true;
						quest.Advance(to);
						yield break;
					}
				}
				else
					break;
			}
			yield return new WaitForSeconds(checkDelay);
		}
		
		autoActivate = true;
		// The flag is reset before the quest moves to the fail step, so a later Start can poll
		// again.
		AdvanceQuest(fail);
	}
}
