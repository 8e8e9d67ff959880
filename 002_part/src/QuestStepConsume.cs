/*
 * Expands one consume step from quest XML into a start step and a finish step (id plus "~end") and
 * registers them on the quest, start first. Unlike the collect and remove builders, the finish
 * step has no fail option. Its only choice is the XML's first option, which also supplies the
 * close button's text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QuestStepConsume
{
  public static void Create(QuestXml.ConsumeStep consumeXml, Quest quest)
  {
    QuestXml.Consume[] aConsumes = consumeXml.consumes;
    QuestXml.ConsumeInfo[] aNodes = QuestXml.ConsumeInfo.Convert(aConsumes);

    QuestXml.Step startStep = QuestStepFinish.CreateStartStep(consumeXml);
    QuestXml.Step finishStep = QuestStepFinish.CreateFinishStep(consumeXml);
    QuestStepFinish.CreateDialogs(startStep, finishStep, consumeXml.dialogs);

    QuestXml.Option fullOption = consumeXml.options[0];
    QuestXml.Option closeOption = QuestStepFinish.CreateClose(fullOption.text);
    QuestXml.Option autoOption = QuestStepFinish.CreateAuto(finishStep.id, aConsumes);

    List<QuestXml.Reward> rewards = QuestStepFinish.CreateRewards(consumeXml.drawables);
    if (rewards != null)
    {
      fullOption.nodes = rewards.ToArray();
    }
    rewards = null;

    QuestStepFinish.CreateStartDrawables(startStep, consumeXml.drawables);
    startStep.info = new QuestXml.Info();
    startStep.info.nodes = aNodes;
    startStep.options = new QuestXml.Option[]{ autoOption, closeOption };
    // The first dialog of each step must be a QuestXml.DialogOptions, because the cast result goes
    // to CreateOptionals, which reads its fields without a null check.
    QuestStepFinish.CreateOptionals(startStep, startStep.dialogs[0] as QuestXml.DialogOptions);

    QuestStepFinish.CreateFinishDrawables(finishStep, consumeXml.drawables);
    finishStep.info = new QuestXml.Info();
    finishStep.info.nodes = aNodes;
    finishStep.options = new QuestXml.Option[]{ fullOption };
    QuestStepFinish.CreateOptionals(finishStep, finishStep.dialogs[0] as QuestXml.DialogOptions);

    quest.CreateStep(startStep);
    quest.CreateStep(finishStep);
  }
}
