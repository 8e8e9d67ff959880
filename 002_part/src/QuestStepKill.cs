/*
 * Expands one kill step from quest XML into a start step and a finish step (id plus "~end") and
 * registers them on the quest, start first. The kill entries become the info nodes of both steps
 * and, behind an Attention node, the start step's auto option that moves to the finish step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QuestStepKill
{
  public static void Create(QuestXml.KillStep killXml, Quest quest)
  {
    QuestXml.Kill[] aKills = killXml.kills;
    QuestXml.KillInfo[] aNodes = QuestXml.KillInfo.Convert(aKills);

    QuestXml.Step startStep = QuestStepFinish.CreateStartStep(killXml);
    QuestXml.Step finishStep = QuestStepFinish.CreateFinishStep(killXml);
    QuestStepFinish.CreateDialogs(startStep, finishStep, killXml.dialogs);

    QuestXml.Option rewardOption = killXml.options[0];
    QuestXml.Option closeOption = QuestStepFinish.CreateClose(rewardOption.text);
    QuestXml.Option autoOption = QuestStepFinish.CreateAuto(finishStep.id, aKills);

    List<QuestXml.Reward> rewards = QuestStepFinish.CreateRewards(killXml.drawables);
    // Rewards replace the first XML option's nodes only when drawables exist; that option is the
    // finish step's single option, with no fail path back to the start.
    if (rewards != null)
    {
      rewardOption.nodes = rewards.ToArray();
    }
    rewards = null;

    QuestStepFinish.CreateStartDrawables(startStep, killXml.drawables);
    startStep.info = new QuestXml.Info();
    startStep.info.nodes = aNodes;
    startStep.options = new QuestXml.Option[]{ autoOption, closeOption };
    QuestStepFinish.CreateOptionals(startStep, startStep.dialogs[0] as QuestXml.DialogOptions);

    QuestStepFinish.CreateFinishDrawables(finishStep, killXml.drawables);
    finishStep.info = new QuestXml.Info();
    finishStep.info.nodes = aNodes;
    finishStep.options = new QuestXml.Option[]{ rewardOption };
    QuestStepFinish.CreateOptionals(finishStep, finishStep.dialogs[0] as QuestXml.DialogOptions);

    quest.CreateStep(startStep);
    quest.CreateStep(finishStep);
  }
}
