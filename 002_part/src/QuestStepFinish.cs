/*
 * Static helpers that build the plain start and finish steps for the collect, consume, craft, kill
 * and remove builders. A start step takes every Intro and Desc dialog, and a finish step takes the
 * last Finish dialog. Drawables are copied with reward displays retagged. Each step's first dialog
 * may then append to or replace its info nodes, drawables and options.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestStepFinish : QuestStep
{
  public QuestStepFinish(QuestXml.FinishStep stepXml, Quest quest)
  {
  }

  public static QuestXml.Step CreateStartStep(QuestXml.FinishStep stepXml)
  {
    // The array holds every dialog but one, so the XML must hold exactly one Finish dialog with
    // the rest Intro or Desc; any other mix overflows or leaves null slots.
    return new QuestXml.Step{
      id = stepXml.id,
      dialogs = new QuestXml.Dialog[stepXml.dialogs.Length-1]
    };
  }

  public static QuestXml.Step CreateFinishStep(QuestXml.FinishStep stepXml)
  {
    return new QuestXml.Step{
      id = stepXml.id + "~end",
      dialogs = new QuestXml.Dialog[1]
    };
  }

  public static void CreateDialogs(QuestXml.Step start, QuestXml.Step finish, QuestXml.Dialog[] dialogs)
  {
    int ind = 0;
    foreach (QuestXml.Dialog dialog in dialogs)
    {
      if (dialog is QuestXml.Intro || dialog is QuestXml.Desc){ start.dialogs[ind++] = dialog; }
      else if (dialog is QuestXml.Finish){ finish.dialogs[0] = dialog; }
    }
  }

  public static QuestXml.Option CreateClose(string text)
  {
    return new QuestXml.Option{
      text = text,
      to = "#close"
    };
  }

  public static QuestXml.Option CreateAuto(string auto, QuestXml.NodeOption[] options)
  {
    return new QuestXml.Option{
      auto = auto,
      nodes = Helper.AppendArray(new QuestXml.NodeOption[]{ new QuestXml.Attention() }, options)
    };
  }

  public static QuestXml.Option CreateFail(string fail, QuestXml.NodeOption[] options)
  {
    return new QuestXml.Option{
      fail = fail,
      nodes = options
    };
  }

  /// <summary>
  /// Null entries are counted too; when both arrays are null or empty, step.drawables is left as it
  /// was, so CreateDrawables does nothing.
  /// </summary>
  protected static void CreateDrawableCount(QuestXml.Step step, QuestXml.Node[] nodes, QuestXml.Node[] extra)
  {
    int drawCount = 0;
    if (nodes != null) { drawCount += nodes.Length; }
    if (extra != null) { drawCount += extra.Length; }

    if (drawCount > 0)
    {
      step.drawables = new QuestXml.NodeDrawable[drawCount];
    }
  }
  
  protected static void CreateDrawables(QuestXml.Step step, QuestXml.NodeDrawable[] nodes, QuestXml.NodeDrawable[] extra, string type)
  {
    if (step.drawables != null)
    {
      int ind = 0;
      // Extra drawables come first and nulls are skipped, so one extra plus three nodes with one
      // null fill slots 0 to 2 of a four-slot array and leave slot 3 null.
      if (extra != null) { ProcessDrawables(step, extra, ref ind, type); }
      if (nodes != null) { ProcessDrawables(step, nodes, ref ind, type); }
    }
  }

  private static void ProcessDrawables(QuestXml.Step step, QuestXml.NodeDrawable[] nodes, ref int index, string type)
  {
        foreach (QuestXml.NodeDrawable node in nodes)
        {
          if (node != null)
          {
            // The shared XML node's type is changed before cloning, so each step keeps its own
            // copy tagged Display or Award, while the original keeps the last tag set.
            if (node is QuestXml.RewardDisplay)
            {
              (node as QuestXml.RewardDisplay).type = type;
              step.drawables[index++] = node.Clone() as QuestXml.NodeDrawable;
            }
            else
            {
              step.drawables[index++] = node;
            }
          }
        }
  }
  public static void CreateStartDrawables(QuestXml.Step start, QuestXml.NodeDrawable[] nodes, QuestXml.NodeDrawable[] extra = null)
  {
    CreateDrawableCount(start, nodes, extra);
    CreateDrawables(start, nodes, extra, "Display");
  }

  public static void CreateFinishDrawables(QuestXml.Step finish, QuestXml.NodeDrawable[] nodes, QuestXml.NodeDrawable[] extra = null)
  {
    CreateDrawableCount(finish, nodes, extra);
    CreateDrawables(finish, nodes, extra, "Award");
  }

  public static void CreateOptionals(QuestXml.Step step, QuestXml.DialogOptions dialog)
  {
    if (dialog.append != null)
    {
      if (dialog.append.info != null){ step.info.nodes = Helper.AppendArray(step.info.nodes, dialog.append.info.nodes); }
      if (dialog.append.drawables != null){ step.drawables = Helper.AppendArray(step.drawables, dialog.append.drawables); }
      if (dialog.append.options != null){ step.options = Helper.AppendArray(step.options, dialog.append.options); }
    }

    // Replacement runs after appending, so a replace section wins over an append section for the
    // same field.
    if (dialog.replace != null)
    {
      if (dialog.replace.info != null){ step.info.nodes = dialog.replace.info.nodes; }
      if (dialog.replace.drawables != null){ step.drawables = dialog.replace.drawables; }
      if (dialog.replace.options != null){ step.options = dialog.replace.options; }
    }
  }

  public static List<QuestXml.Reward> CreateRewards(QuestXml.Node[] nodes)
  {
    List<QuestXml.Reward> rewards = null;
    // The result is null for null or empty input, but an empty list when nodes exist without any
    // RewardDisplay.
    if (nodes != null && nodes.Length > 0)
    {
      rewards = new List<QuestXml.Reward>();
      foreach (QuestXml.Node node in nodes)
      {
        if (node is QuestXml.RewardDisplay)
        {
          rewards.AddRange((node as QuestXml.RewardDisplay).FindRewards());
        }
      }
    }
    return rewards;
  }
}
