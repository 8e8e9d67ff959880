/*
 * Option that fires its actions and advances the quest to its auto step once Verify holds while no
 * window is open and the player is alive. It waits startDelay before the first check, checkDelay
 * between checks and endDelay before firing. autoActivate is false while the loop runs; this stops
 * Start from launching a second loop, and passing actions are blocked while the option is idle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestOptionAuto : QuestOption
{
	bool autoActivate;
	float startDelay;
	float checkDelay;
	float endDelay;
	
	public QuestOptionAuto(QuestXml.Option optionsXml, Quest quest) : base(optionsXml, quest)
	{
		to = optionsXml.auto;
		if(string.IsNullOrEmpty(to))
			Debug.LogWarning("QUEST AUTO: invalid step to (null)");
		
		startDelay = optionsXml.start;
		checkDelay = optionsXml.check;
		endDelay = optionsXml.end;
		autoActivate = true;
	}
	
	public override void Start()
	{
		base.Start();
		if(autoActivate)
			QuestManager.instance.StartCoroutine(AutoActivate());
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
		yield return new WaitForSeconds(startDelay);
		while(!Verify() || QuestManager.instance.WindowOpen() || QuestManager.instance.health.IsDead())
		{
			yield return new WaitForSeconds(checkDelay);
			// If the quest moved to another step, the loop is dropped and the flag is reset so a
			// later Start can relaunch it.
			if(quest.StepID != step)
			{
				autoActivate = true;
				yield break;
			}
		}
			
		yield return new WaitForSeconds(endDelay);
		while(QuestManager.instance.WindowOpen() || QuestManager.instance.health.IsDead())
			yield return new WaitForEndOfFrame();
		
		// The step is checked again because it may have changed during endDelay.
		if(quest.StepID == step)
		{
			foreach(QuestOptionNode action in actions)
				action.Activate();
			
			// The flag is reset before Advance, so a Start that the advance triggers can launch a
			// new loop.
			autoActivate = true;
			quest.Advance(to);
		}
		else
			autoActivate = true;
	}
}
