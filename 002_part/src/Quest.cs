/*
 * Builds a quest from its XML, restores the step id saved for the current character, and moves a
 * current-step pointer through a dictionary of steps keyed by id, where "#start" and "#end" mark
 * the ends of the chain. Progress is stored under "Quest: "+title, and daily quests also store a
 * completion count and the date they were last completed. Coroutines run on the QuestManager
 * instance and wait one or two frame ends before they load dependencies, restore an active quest
 * or check availability, so other setup runs first. Advance is the only route between steps: it
 * clears the old step, starts the new one, saves, and then either completes the quest at "#end" or
 * asks the manager to recheck availability.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Quest
{
	public string npc;
	public string title;
	
	public List<QuestComplete> dependency;
	public bool isDaily;
	public bool isActive;
	public bool custom;
	
	protected Dictionary<string,QuestStep> steps = new Dictionary<string,QuestStep>();
	protected QuestStep currentStep;
	public bool saveProgress;
	public int timesCompleted;
	
	public Quest(QuestXml questXml)
	{	
		npc = questXml.npc;
		title = questXml.title;
		
		Debug.Log("QUEST: Loading quest "+title);
		QuestManager quest = QuestManager.instance;
		string stepID = null;
		
		// An empty result means there is no saved progress, and "#end" means the quest was
		// finished earlier.
		stepID = CharPrefs.Current().GetString("Quest: "+title, string.Empty);
		
		isDaily = questXml.daily != null;
		if(isDaily)
		{
			timesCompleted = CharPrefs.Current().GetInt("Quest Complete: "+title, 0);
			// Daily quests always parse their steps and dependencies, because they can restart.
			ParseSteps(questXml, true);
		}
		else if(stepID != "#end")
		{
			bool start =  string.IsNullOrEmpty(stepID);
			// Dependencies load only on a fresh start, meaning an empty or "#start" id; a resumed
			// quest parses its steps without them.
			ParseSteps(questXml, start || !start && stepID == "#start");
		}
		
		// A non-daily quest saved at "#end" parsed no steps, so this entry is all it has, and
		// IsComplete and Advance("#end") still work.
		if(!steps.ContainsKey("#end"))
		{
			steps["#end"] = QuestStep.CreateEnd(this);
		}
			
		if(string.IsNullOrEmpty(stepID) || stepID == "#start")
		{
			// A quest on a fresh start needs a "#start" step in its XML, or this lookup throws.
			currentStep = steps["#start"];
			if(questXml.nojournal != null)
				saveProgress = true;
		}
		else
		{
			// An unknown saved id falls back to "#start" instead of leaving currentStep null.
			if(!steps.TryGetValue(stepID, out currentStep))
			{
				Debug.LogWarning("QUEST: Attempted to set invalid step "+stepID+"; restarting quest "+questXml.title);
				currentStep = steps["#start"];
			}
			currentStep.showIntro = false;
			if(stepID != "#end")
			{
				saveProgress = questXml.nojournal == null;
				quest.StartCoroutine(LoadActive());
			}
			else if(!isDaily)
				timesCompleted = 1;
			currentStep.ShowPersists();
		}
		
		CheckAvailable(); //assuming we're in a position to start the quest...
		if(isDaily)
			quest.StartCoroutine(CheckDaily());
		
		Debug.Log("QUEST: Step to "+StepID);
	}
	
	public string StepID {
		get {
			return currentStep.id;
		}
	}
	
	void ParseSteps(QuestXml questXml, bool loadDependencies)
	{
		QuestManager quest = QuestManager.instance;
		
		if(questXml.completes != null && loadDependencies)
			quest.StartCoroutine(LoadDependencies(questXml.completes));
		
		if(questXml.steps != null) foreach(QuestXml.Step step in questXml.steps)
			step.Create(this);
			
		else
			Debug.LogWarning("QUEST: No steps in quest "+questXml.title);
	}
	
	public void Restart()
	{
		isActive = false;
		currentStep = steps["#start"];
		foreach(QuestStep step in steps.Values)
			step.Restart();
	}
	
	IEnumerator CheckDaily()
	{
		string daily = CharPrefs.Current().GetString("Daily: "+title, null);
		// With no stored date, today is used, so a reset waits for the next day boundary.
		DateTime storedDay;
		DateTime lastDay = !string.IsNullOrEmpty(daily) && DateTime.TryParse(daily, out storedDay) ? storedDay : DateTime.Now;
		while(true)
		{
			// The quest resets only when the day has changed and it sits at "#end".
			if(DateTime.Now.Date != lastDay.Date && currentStep.id == "#end")
				Restart();
			
			DateTime now = DateTime.Now;
			// Sleeps until just past midnight: at 23:00:00 the difference is 3600 s, so it waits
			// 3601 s.
			DateTime tomorow = now.Date.AddDays(1);
			TimeSpan diff = tomorow - now;
			float secs = (float)diff.TotalSeconds;
			yield return new WaitForSeconds(secs + 1);
		}
	}
	
	public void CreateStep(QuestXml.Step stepXml)
	{
		// The first step with a given id wins, and later duplicates are ignored.
		if(!steps.ContainsKey(stepXml.id))
			steps[stepXml.id] = new QuestStep(stepXml, this);
		else
			Debug.LogWarning("QUEST: Duplicate step "+stepXml.id+" in quest "+title);
	}
	
	IEnumerator LoadActive()
	{
		yield return new WaitForEndOfFrame(); //wait for all events to be processed first
		yield return new WaitForEndOfFrame();
		
		// Here saveProgress is true only when the XML has no nojournal; afterwards it is forced
		// on, so later advances save.
		if(saveProgress)
			QuestManager.instance.AddActiveQuest(this);
		
		saveProgress = true;
		Start();
	}
	
	public void OnDestroy()
	{
		if(dependency != null) 
			foreach(QuestComplete depends in dependency)
				depends.OnDestroy();
			
		foreach(KeyValuePair<string, QuestStep> kvp in steps)
			kvp.Value.OnDestroy();
	}
	
	public void CheckAvailable()
	{
		QuestManager.instance.StartCoroutine(_CheckAvailable());
	}
	
	IEnumerator _CheckAvailable()
	{
		yield return new WaitForEndOfFrame(); //wait for all events to be processed first
		yield return new WaitForEndOfFrame();
		
		// The quest starts only if it is inactive and available, and its dependencies are
		// activated after the start.
		if(!isActive && IsAvailable())
		{
			Start();
			if(dependency != null) foreach(QuestComplete depends in dependency)
				depends.Activate();
		}
	}
	
	IEnumerator LoadDependencies(QuestXml.Complete[] completes)
	{
		yield return new WaitForEndOfFrame();
		
		dependency = new List<QuestComplete>();
		foreach(QuestXml.Complete complete in completes)
			dependency.Add(QuestComplete.Create(complete, this));
		
		foreach(QuestComplete depends in dependency)
			depends.Start();
	}
	
	public bool IsAvailable()
	{
		if(IsComplete())
			return false;
		
		// Dependencies are checked only while inactive, so an active quest stays available until
		// it reaches "#end".
		if(dependency != null && !isActive) foreach(QuestComplete depends in dependency)
		{
			if(!depends.Verify())
				return false;
		}
		
		return true;
	}
	
	public void SaveStep()
	{
		// Writes the step without flushing; Save also calls CharPrefs Save.
		CharPrefs.Current().SetString("Quest: "+title, currentStep.id);
	}
	
	public void Save()
	{
		SaveStep();
		CharPrefs.Current().Save();
	}
	
	public string GetTitle()
	{
		return T.translate(Helper.ParseEnum<SheetTitle>(npc), title);
	}
	
	public void CreateInfo(GameObject parent = null)
	{	
		currentStep.CreateInfo(parent);
	}
	
	public bool Verify()
	{
		return currentStep.Verify();
	}
	
	public void Start()
	{
		isActive = true;
		currentStep.Start();
	}
	
	public void Activate()
	{
		currentStep.Activate();
	}
	
	public void Advance(string to)
	{
		if(string.IsNullOrEmpty(to))
		{
			Debug.LogWarning("QUEST: Advancing "+title+" to step (null)");
			return;
		}
		
		if(StepID == to)
			Debug.LogWarning("QUEST: Advancing "+title+" to identical step "+to);
		
		QuestManager quest = QuestManager.instance;
		// "#close" is a pseudo-step: it only closes the panel when this quest is the one shown,
		// and it never changes the step.
		bool closeOnly = to == "#close";
		quest.ClearPrefabs();
		if(quest.WindowOpen() || closeOnly)
		{
			// Reached only by a "#close" request while no window is open.
			if(!quest.WindowOpen())
				return; //may have retriggered already
			
			if(closeOnly)
			{
				if(quest.currentQuest == this)
				{
					Debug.Log("QUEST: Closing "+title);
					quest.ClosePanel(); //close quests only
				}
				return;
			}
		}
		
		if(steps.ContainsKey(to))
		{	
			//cleanup the current step first, then set up the new one
			currentStep.ClearPersist();
			
			currentStep = steps[to];
			currentStep.Start();
			Analytics.LogEvent(title +" @ "+StepID);
			
			// The new step is activated in the window only when the window stays open and shows
			// this quest; otherwise only its persistent parts are shown.
			if(!quest.closeWindow && quest.currentQuest == this)
				currentStep.Activate();
			else
				currentStep.ShowPersists();
		}
		else if(to != "#undef")
			Debug.LogWarning("QUEST: Cannot advance "+title+" to "+to);
		
		if(saveProgress)
			Save();
		// Completion runs after the "#end" id is saved.
		if(to == "#end")
			quest.CompleteQuest(this);
		else
			quest.CheckAvailable();
	}
	
	public void Complete()
	{
		// The count grows for every quest, but only daily quests store it, together with today's
		// date, which CheckDaily reads later.
		timesCompleted += 1;
		if(isDaily)
		{
			Debug.Log("QUEST: Daily Complete: "+title);
			CharPrefs.Current().SetInt("Quest Complete: "+title, timesCompleted);
			CharPrefs.Current().SetString("Daily: "+title, System.DateTime.Now.Date.ToShortDateString());
			Save();
		}
	}
	
	public bool IsComplete()
	{
		return StepComplete("#end");
	}
	
	public bool StepComplete(string id)
	{
		return currentStep.id == id;
	}
}
