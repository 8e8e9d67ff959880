/*
 * Quest action that passes after the configured number of seconds. Each Start clears the flag and
 * launches another timer coroutine on the quest manager.
 */
using System.Collections;

using UnityEngine;

public class QuestDelay : QuestOptionAction {
    private float delay;
    private bool isComplete;

    public QuestDelay(QuestXml.Delay delaysXml, Quest quest) : base(delaysXml, quest) {
        delay = delaysXml.secs;
    }

    public override void Start() {
        isComplete = false;
        QuestManager.instance.StartCoroutine(StartDelay());
    }

    public override bool Verify() {
        return isComplete || ignore;
    }

    public override void Activate() {
    }

    private IEnumerator StartDelay() {
        yield return new WaitForSeconds(delay);
        isComplete = true;
        Debug.Log("QUEST DELAY: Complete");
    }
}
