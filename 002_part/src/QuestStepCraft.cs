/*
 * Expands one craft step from quest XML into a start step and a finish step (id plus "~end") and
 * registers them on the quest. Each craft becomes a collect entry starting at zero with the
 * craft's count, plus a recipe entry. The info nodes list all collect entries, then all recipes.
 * The start step also shows a centered row of the recipes, and with at most one recipe the first
 * reward display is moved into that row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QuestStepCraft
{
  public static void Create(QuestXml.CraftStep craftXml, Quest quest)
  {
    QuestXml.Craft[] aCrafts = craftXml.crafts;
    QuestXml.Collect[] aCollects = new QuestXml.Collect[aCrafts.Length];
    QuestXml.Recipe[] aRecipes = new QuestXml.Recipe[aCrafts.Length];
    for (int i = 0; i < aCrafts.Length; i++)
    {
      aCollects[i] = new QuestXml.Collect(aCrafts[i].name, 0, aCrafts[i].count);
      aRecipes[i] = new QuestXml.Recipe(aCrafts[i].name, aCrafts[i].type);
    }
    QuestXml.NodeDrawable[] aNodes = Helper.AppendArray<QuestXml.NodeDrawable>(QuestXml.CollectInfo.Convert(aCollects), aRecipes);

    QuestXml.Step startStep = QuestStepFinish.CreateStartStep(craftXml);
    QuestXml.Step finishStep = QuestStepFinish.CreateFinishStep(craftXml);
    QuestStepFinish.CreateDialogs(startStep, finishStep, craftXml.dialogs);

    QuestXml.Option rewardOption = craftXml.options[0];
    QuestXml.Option closeOption = QuestStepFinish.CreateClose(rewardOption.text);
    QuestXml.Option autoOption = QuestStepFinish.CreateAuto(finishStep.id, aCollects);
    QuestXml.Option failOption = QuestStepFinish.CreateFail(startStep.id, aCollects);
    QuestXml.Row row = new QuestXml.Row();
    row.align = "Center";
    row.drawables = aRecipes;

    QuestXml.RewardDisplay display = null;
    int rInd = 0;
    if (craftXml.drawables != null)
    {
      List<QuestXml.Reward> rewards = QuestStepFinish.CreateRewards(craftXml.drawables);
      if (rewards != null)
      {
        rewardOption.nodes = QuestStepFinish.CreateRewards(craftXml.drawables).ToArray();
        // With zero or one recipe, the first RewardDisplay in drawables is cloned as a Display
        // into the row and its slot is nulled, so the start step does not show it twice. The
        // drawable count still includes that slot, so the start step's last drawable slot stays
        // empty.
        if (aRecipes.Length < 2)
        {
          for (; rInd < craftXml.drawables.Length; rInd++)
          {
            QuestXml.NodeDrawable nodeDrawable = craftXml.drawables[rInd];
            if (nodeDrawable is QuestXml.RewardDisplay)
            {
              display = nodeDrawable.Clone() as QuestXml.RewardDisplay;
              display.type = "Display";
              row.drawables = Helper.AppendArray(aRecipes, new QuestXml.NodeDrawable[] { display });
              craftXml.drawables[rInd] = null;
              break;
            }
          }
        }
      }
    }

    QuestStepFinish.CreateStartDrawables(startStep, craftXml.drawables, new QuestXml.NodeDrawable[] { row });
    startStep.info = new QuestXml.Info();
    startStep.info.nodes = aNodes;
    startStep.options = new QuestXml.Option[]{ autoOption, closeOption };
    QuestStepFinish.CreateOptionals(startStep, startStep.dialogs[0] as QuestXml.DialogOptions);

    // Before the finish drawables are built, the slot nulled above is refilled with a fresh Award
    // clone, so the finish step shows the reward normally; the XML's drawables array keeps this
    // clone afterward.
    if (display != null)
    {
      display = display.Clone() as QuestXml.RewardDisplay;
      display.type = "Award";
      craftXml.drawables[rInd] = display;
    }
    QuestStepFinish.CreateFinishDrawables(finishStep, craftXml.drawables);
    finishStep.info = new QuestXml.Info();
    finishStep.info.nodes = aNodes;
    finishStep.options = new QuestXml.Option[]{ failOption, rewardOption };
    QuestStepFinish.CreateOptionals(finishStep, finishStep.dialogs[0] as QuestXml.DialogOptions);

    quest.CreateStep(startStep);
    quest.CreateStep(finishStep);
  }
}
