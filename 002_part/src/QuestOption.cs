/*
 * Models one choice inside a quest step: a label, a target step name and the option nodes built
 * from its XML. Activate either places the choice as a button in the quest manager's option window
 * or, with no label, verifies and runs its nodes and advances the quest itself. Start, Restart and
 * OnDestroy pass straight through to each node. The advance is deferred to the end of the frame
 * and gated by the manager's activateOptions flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuestOption
{
    protected string text;
    protected string to;

    protected Quest quest;

    protected List<QuestOptionNode> actions = new List<QuestOptionNode>();

    public QuestOption(string to, Quest quest)
    {
        this.to = to;
        this.quest = quest;
    }

    public QuestOption(QuestXml.Option optionsXml, Quest quest)
    {
        text = optionsXml.text;
        this.quest = quest;

        // When the XML sets auto, to is left null, and that null is what the button and Advance
        // receive.
        if (string.IsNullOrEmpty(optionsXml.auto))
        {
            to = optionsXml.to;
        }

        if (optionsXml.nodes != null)
        {
            foreach (QuestXml.NodeOption actionXml in optionsXml.nodes)
            {
                AddAction(actionXml.Create(quest));
            }
        }
    }

    protected void AddAction(QuestOptionNode action)
    {
        // Node factories can return null; such nodes are dropped so the loops below need no null
        // checks.
        if (action != null) actions.Add(action);
    }

    public virtual void Start()
    {
        foreach (QuestOptionNode node in actions)
        {
            node.Start();
        }
    }

    public virtual void Restart()
    {
        foreach (QuestOptionNode node in actions)
        {
            node.Restart();
        }
    }

    public virtual void OnDestroy()
    {
        foreach (QuestOptionNode node in actions)
        {
            node.OnDestroy();
        }
    }

    /// <summary>
    /// Returns true when the option has a label, whether or not a button is shown, and otherwise
    /// returns true only while the window is hidden. Each shown button takes the next pooled object
    /// at optionIndex and advances that index.
    /// </summary>
    public bool ActivateButton()
    {
        QuestManager manager = QuestManager.instance;

        if (!string.IsNullOrEmpty(text))
        {
            if (manager.showWindow)
            {
                GameObject optionObj = manager.options[manager.optionIndex];

                manager.optionIndex++;
                optionObj.SetActive(true);

                QuestOptionMessage questMsg = optionObj.GetComponent<QuestOptionMessage>();
                questMsg.label.text = T.UI(text);
                questMsg.quest = quest;
                questMsg.option = this;
                questMsg.to = to;

                UIButtonMessage btnMsg = optionObj.GetComponent<UIButtonMessage>();
                btnMsg.target = optionObj;
                btnMsg.functionName = "AdvanceQuest";
            }

            return true;
        }
       
        return !manager.showWindow;
    }

    public virtual bool ActivateActions()
    {
        bool activate = Verify();

        if (activate)
        {
            foreach (QuestOptionNode node in actions)
            {
                node.Activate();
            }
        }

        return activate;
    }

    public virtual bool Activate()
    {
        // Only an unlabelled option with the window open reaches its actions: empty text and
        // showWindow true make ActivateButton return false, so the nodes are verified and run.
        if (!ActivateButton() && ActivateActions())
        {
            AdvanceQuest(to);
            return true;
        }

        return false;
    }

    public bool Verify()
    {
        bool verify = true;

        // The loop does not stop at the first failure, so every node's Verify runs, along with any
        // side effect it has.
        foreach (QuestOptionNode node in actions)
        {
            if (!node.Verify())
            {
                verify = false;
            }
        }

        return verify;
    }

    protected void AdvanceQuest(string to)
    {
        QuestManager manager = QuestManager.instance;
        if (manager.activateOptions)
        {
            // The coroutine clears activateOptions until the frame ends, so a second advance
            // requested before then is ignored.
            manager.StartCoroutine(_AdvanceQuest(to));
        }
    }

    private IEnumerator _AdvanceQuest(string to)
    {
        QuestManager manager = QuestManager.instance;
        manager.activateOptions = false;
        yield return new WaitForEndOfFrame();
        manager.activateOptions = true;
        quest.Advance(to);
    }
}
