/*
 * Runtime form of one quest step. The constructor reads XML dialogs into per-language intro and
 * description texts, wraps each option by its kind, and builds the drawable column and info panel.
 * Start, Restart, OnDestroy and Verify are passed to every option. Activate shows the drawables,
 * then the intro once, the description, or nothing, before enabling options through QuestManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestStepNode
{
  protected Dictionary<string, string> intro;
  protected Dictionary<string, string> desc;
  protected List<QuestOption> options = new List<QuestOption>();
  protected QuestDrawableColumn drawables;
  protected QuestInfo info;
  protected Quest quest;
  /// <summary>
  /// Cleared the first time the intro is shown, so later activations show the description instead.
  /// </summary>
  public bool showIntro = true;

  protected QuestStepNode(){}

  public QuestStepNode(QuestXml.StepContents stepXml, Quest quest)
  {
    this.quest = quest;
    
    if (stepXml.dialogs != null)
    {
      foreach (QuestXml.Dialog nDialog in stepXml.dialogs)
      {
        if (nDialog is QuestXml.Intro)
        {
          intro = intro ?? new Dictionary<string, string>();
          intro[nDialog.lang] = Helper.TrimText(nDialog.text);
        }
        else if (nDialog is QuestXml.Desc)
        {
          // A Desc with an intro attribute reuses the intro text for its language, so an Intro in
          // that language must come earlier in the dialogs.
          if ((nDialog as QuestXml.Desc).intro == null)
          {
            desc = desc ?? new Dictionary<string, string>();
            desc[nDialog.lang] = Helper.TrimText(nDialog.text);
          }
          else
          {
            desc = desc ?? new Dictionary<string, string>();
            desc[nDialog.lang] = intro[nDialog.lang];
          }
        }
        else if (nDialog is QuestXml.Finish)
        {
          // Finish text is kept as the description, so a finish step shows it where other steps
          // show Desc.
          desc = desc ?? new Dictionary<string, string>();
          desc[nDialog.lang] = Helper.TrimText(nDialog.text);
        }
      }
    }

    if (stepXml.options != null)
    {
      foreach (QuestXml.Option nOption in stepXml.options)
      {
        // The kind is chosen by the first non-empty field in the order fail, auto, to; an option
        // with none is logged and dropped.
        if (!string.IsNullOrEmpty(nOption.fail))
        {
          options.Add(new QuestOptionFail(nOption, quest));
        }
        else if (!string.IsNullOrEmpty(nOption.auto))
        {
          options.Add(new QuestOptionAuto(nOption, quest));
        }
        else if (!string.IsNullOrEmpty(nOption.to))
        {
          options.Add(new QuestOption(nOption, quest));
        }
        else
        {
          Debug.LogWarning("QUEST OPTION: Invalid option advancement in quest " + quest.title);
        }
      }
    }

    drawables = QuestDrawableColumn.Create(stepXml, Helper.ParseEnum<SheetTitle>(quest.npc));

    if (stepXml.info != null)
    {
      info = new QuestInfo(stepXml.info, quest);
    }
  }

  public virtual void CreateInfo(GameObject parent = null)
  {
    if (info != null)
    {
      info.Activate(null, parent);
    }
  }

  public virtual void Start()
  {
    foreach (QuestOption option in options)
    {
      option.Start();
    }
  }

  public virtual void Restart()
  {
    foreach (QuestOption option in options)
    {
      option.Restart();
    }
  }

  public virtual void OnDestroy()
  {
    foreach (QuestOption option in options)
    {
      option.OnDestroy();
    }
  }

  /// <summary>
  /// Returns true only when every option verifies, which includes the case with no options.
  /// </summary>
  public virtual bool Verify()
  {
    foreach (QuestOption option in options)
    {
      if (!option.Verify())
      {
        return false;
      }
    }
    return true;
  }

  public virtual void ShowPersists(){
    if (drawables != null)
    {
      drawables.ShowPersists();
    }
  }

  public virtual void Activate()
  {
    QuestManager quests = QuestManager.instance;
    if (drawables != null)
    {
      drawables.Activate();
    }
    if (quests.showWindow)
    {
      if (intro != null && showIntro)
      {
        showIntro = false;
        // The intro only enables option buttons through ActivateButtons, whereas the description
        // runs ActivateOptions.
        ShowContent(quests, intro, ActivateButtons);
      }
      else if (desc != null)
      {
        ShowContent(quests, desc, ActivateOptions);
      }
      else
      {
        ActivateOptions();
      }
    }
    else
    {
      ActivateOptions();
    }
  }

  private void ShowContent(QuestManager manager, Dictionary<string, string> info, Action ActivateAction)
  {
    string lang = T.currentLanguage.ToString();
    // Falls back to the "N" entry when the current language has none; with neither, the lookup
    // throws.
    string text = info.ContainsKey(lang) ? info[lang] : info["N"];
    string txt = T.translate(Helper.ParseEnum<SheetTitle>(quest.npc), text);
    // An empty translation falls back to the untranslated text.
    manager.questContent.text = string.IsNullOrEmpty(txt) ? text : txt;
    ActivateAction();
    manager.ShowTextContent();
    manager.ShowPanel();
  }

  protected void ActivateOptions()
  {
    QuestManager quests = QuestManager.instance;
    if (quests.activateOptions)
    {
      foreach (QuestOption option in options)
      {
        // Stops at the first option whose Activate returns true, so later options are not
        // activated.
        if (option.Activate())
        {
          return;
        }
      }
    }
  }

  protected void ActivateButtons()
  {
    QuestManager quests = QuestManager.instance;
    if (quests.activateOptions)
    {
      foreach (QuestOption option in options)
      {
        option.ActivateButton();
      }
    }
  }

  public virtual void ClearPersist()
  {
    if (drawables != null)
    {
      drawables.ClearPersist();
    }
  }
}
