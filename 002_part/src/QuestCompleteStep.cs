/*
 * Completion prerequisite that passes once another quest, looked up by title, is on a named step.
 * The lookup runs one frame later through a coroutine on the quest manager.
 */
using System.Collections;

using UnityEngine;

public class QuestCompleteStep : QuestComplete {
    private Quest verify;
    private string step;
    private bool didComplete;

    public QuestCompleteStep(QuestXml.Complete completesXml, Quest quest) : base(completesXml, quest) {
        step = completesXml.step;

        QuestManager.instance.StartCoroutine(_Init(completesXml.quest));
    }

    private IEnumerator _Init(string title) {
        yield return new WaitForEndOfFrame();

        verify = null;
        if(!QuestManager.instance.questsTitle.TryGetValue(title, out verify)) {
            Debug.LogWarning("QUEST COMPLETE: Invalid quest " + title);
        }
    }

    /// <summary>
    /// Until the lookup has run, or if the title is unknown, verify is null and this fails. Once
    /// matched, didComplete latches true even after that quest moves past the step.
    /// </summary>
    public override bool Verify() {
        if(!didComplete) {
            didComplete = verify != null && verify.StepID == step;
        }
        return didComplete || ignore;
    }
}
