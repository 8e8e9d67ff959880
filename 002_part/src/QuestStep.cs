/*
 * One step of a quest, named by its id ("#start", "#end" or the XML's own). It shows its dialogs,
 * drawables and options as QuestStepNode does. A step may carry <condition> variants for an input
 * device: while one of them holds (type "Joystick" when a controller is connected, "Standalone"
 * never here), that variant's dialogs and options stand in for the step's own.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestStep : QuestStepNode
{
	public string id;

	private List<QuestCondition> conditions = new List<QuestCondition>();

	protected QuestStep() {}

	public QuestStep(QuestXml.Step stepXml, Quest quest)
		: base(stepXml, quest)
	{
		id = stepXml.id;
		if (stepXml.conditions != null) {
			foreach (QuestXml.Condition condition in stepXml.conditions) {
				if (condition.type == "Joystick")
					conditions.Add(new QuestConditionJoystick(condition, quest));
				else if (condition.type == "Standalone")
					conditions.Add(new QuestConditionStandalone(condition, quest));
				else
					Debug.LogWarning("QUEST STEP: Unknown condition " + condition.type + " in step " + id + " of quest " + quest.title);
			}
		}
	}

	/// <summary>
	/// The final step: no dialogs and no options.
	/// </summary>
	public static QuestStep CreateEnd(Quest quest) {
		QuestStep step = new QuestStep();
		step.id = "#end";
		step.quest = quest;
		return step;
	}

	/// <summary>
	/// The first condition variant that holds now, or null for the step's own contents.
	/// </summary>
	private QuestCondition Variant {
		get {
			foreach (QuestCondition condition in conditions) {
				if (condition.CheckCondition())
					return condition;
			}
			return null;
		}
	}

	public override void CreateInfo(GameObject parent = null) {
		QuestCondition variant = Variant;
		if (variant != null) variant.CreateInfo(parent); else base.CreateInfo(parent);
	}

	public override void Start() {
		QuestCondition variant = Variant;
		if (variant != null) variant.Start(); else base.Start();
	}

	public override void Restart() {
		foreach (QuestCondition condition in conditions)
			condition.Restart();
		base.Restart();
	}

	public override void OnDestroy() {
		foreach (QuestCondition condition in conditions)
			condition.OnDestroy();
		base.OnDestroy();
	}

	public override bool Verify() {
		QuestCondition variant = Variant;
		return variant != null ? variant.Verify() : base.Verify();
	}

	public override void ShowPersists() {
		QuestCondition variant = Variant;
		if (variant != null) variant.ShowPersists(); else base.ShowPersists();
	}

	public override void Activate() {
		QuestCondition variant = Variant;
		if (variant != null) {
			variant.showIntro = showIntro;
			variant.Activate();
			showIntro = variant.showIntro;
		} else {
			base.Activate();
		}
	}

	public override void ClearPersist() {
		foreach (QuestCondition condition in conditions)
			condition.ClearPersist();
		base.ClearPersist();
	}
}
