/*
 * Quest node that, once activated, waits frame by frame until the settings window is closed and
 * then enables the quest manager's attention component.
 */
using System.Collections;

using UnityEngine;

public sealed class QuestAttention : QuestOptionNode {
    public QuestAttention() {
    }

    public override void Activate() {
        QuestManager.instance.StartCoroutine(Wait());
    }

    private IEnumerator Wait() {
        QuestManager manager = QuestManager.instance;

        while(manager.settings.isWindowOpen()) {
            yield return new WaitForEndOfFrame();
        }

        manager.attention.enabled = true;
    }
}
