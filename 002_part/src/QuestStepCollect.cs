/*
 * Expands one collect step from quest XML into a start step and a finish step (id plus "~end") and
 * registers them on the quest, start first. The start step's auto option targets the finish id,
 * and the finish step's fail option returns to the start id. Both options carry the collect
 * entries, and both steps get the same info nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QuestStepCollect
{
  public static void Create(QuestXml.CollectStep collectXml, Quest quest)
  {
    QuestXml.Collect[] aCollects = collectXml.collects;
    QuestXml.CollectInfo[] aNodes = QuestXml.CollectInfo.Convert(aCollects);

    QuestXml.Step startStep = QuestStepFinish.CreateStartStep(collectXml);
    QuestXml.Step finishStep = QuestStepFinish.CreateFinishStep(collectXml);
    QuestStepFinish.CreateDialogs(startStep, finishStep, collectXml.dialogs);

    QuestXml.Option rewardOption = collectXml.options[0];
    QuestXml.Option closeOption = QuestStepFinish.CreateClose(rewardOption.text);
    QuestXml.Option autoOption = QuestStepFinish.CreateAuto(finishStep.id, aCollects);
    QuestXml.Option failOption = QuestStepFinish.CreateFail(startStep.id, aCollects);

    List<QuestXml.Reward> rewards = QuestStepFinish.CreateRewards(collectXml.drawables);
		// CreateRewards returns null for null or empty drawables, so the first XML option then
		// keeps its own nodes; otherwise its nodes are overwritten with the rewards.
		if (rewards != null){
			rewardOption.nodes = rewards.ToArray();
		}
    rewards = null;

    QuestStepFinish.CreateStartDrawables(startStep, collectXml.drawables);
    startStep.info = new QuestXml.Info();
    startStep.info.nodes = aNodes;
    startStep.options = new QuestXml.Option[]{ autoOption, closeOption };
    QuestStepFinish.CreateOptionals(startStep, startStep.dialogs[0] as QuestXml.DialogOptions);

    QuestStepFinish.CreateFinishDrawables(finishStep, collectXml.drawables);
    finishStep.info = new QuestXml.Info();
    finishStep.info.nodes = aNodes;
    finishStep.options = new QuestXml.Option[]{ failOption, rewardOption };
    QuestStepFinish.CreateOptionals(finishStep, finishStep.dialogs[0] as QuestXml.DialogOptions);

    quest.CreateStep(startStep);
    quest.CreateStep(finishStep);
  }
}
