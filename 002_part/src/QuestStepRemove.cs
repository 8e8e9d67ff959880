/*
 * Expands one remove step from quest XML into a start step and a finish step (id plus "~end") and
 * registers them on the quest, start first. Each remove entry is turned into a collect entry.
 * These collect entries drive the info nodes, the start step's auto option and the finish step's
 * fail option back to the start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QuestStepRemove
{
  public static void Create(QuestXml.RemoveStep removeXml, Quest quest)
  {
    QuestXml.Remove[] aRemoves = removeXml.removes;
    QuestXml.Collect[] aCollects = new QuestXml.Collect[aRemoves.Length];
    for (int i = 0; i < aRemoves.Length; i++)
    {
      aCollects[i] = new QuestXml.Collect(aRemoves[i]);
    }
    QuestXml.CollectInfo[] aNodes = QuestXml.CollectInfo.Convert(aCollects);

    QuestXml.Step startStep = QuestStepFinish.CreateStartStep(removeXml);
    QuestXml.Step finishStep = QuestStepFinish.CreateFinishStep(removeXml);
    QuestStepFinish.CreateDialogs(startStep, finishStep, removeXml.dialogs);

    QuestXml.Option rewardOption = removeXml.options[0];
    QuestXml.Option closeOption = QuestStepFinish.CreateClose(rewardOption.text);
    QuestXml.Option autoOption = QuestStepFinish.CreateAuto(finishStep.id, aCollects);
    QuestXml.Option failOption = QuestStepFinish.CreateFail(startStep.id, aCollects);

    List<QuestXml.Reward> rewards = QuestStepFinish.CreateRewards(removeXml.drawables);
    // The reward option lists the remove entries first, then any rewards, so two removes and one
    // reward give three nodes; with no drawables it carries the remove entries alone.
    rewardOption.nodes = rewards != null ? Helper.AppendArray<QuestXml.NodeOption>(aRemoves, rewards.ToArray()) : aRemoves;
    rewards = null;

    QuestStepFinish.CreateStartDrawables(startStep, removeXml.drawables);
    startStep.info = new QuestXml.Info();
    startStep.info.nodes = aNodes;
    startStep.options = new QuestXml.Option[]{ autoOption, closeOption };
    QuestStepFinish.CreateOptionals(startStep, startStep.dialogs[0] as QuestXml.DialogOptions);

    QuestStepFinish.CreateFinishDrawables(finishStep, removeXml.drawables);
    finishStep.info = new QuestXml.Info();
    finishStep.info.nodes = aNodes;
    finishStep.options = new QuestXml.Option[]{ failOption, rewardOption };
    QuestStepFinish.CreateOptionals(finishStep, finishStep.dialogs[0] as QuestXml.DialogOptions);

    quest.CreateStep(startStep);
    quest.CreateStep(finishStep);
  }
}
