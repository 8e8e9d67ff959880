/*
 * Quest node that, starting one frame after activation, disables the player motor and unlocks the
 * cursor every frame. It runs at least once and stops after a frame in which the manager reports a
 * window open.
 */
using System.Collections;

using UnityEngine;

public class QuestDisableMovement : QuestOptionNode {
    public QuestDisableMovement() {
    }

    public override void Activate() {
        QuestManager.instance.StartCoroutine(Disable());
    }

    private IEnumerator Disable() {
        QuestManager manager = QuestManager.instance;

        yield return new WaitForEndOfFrame();

        do {
            DisableMove(manager);

            yield return new WaitForEndOfFrame();
        } while(!manager.WindowOpen());
    }

    private void DisableMove(QuestManager manager) {
        manager.settings.motor.enabled = false;
        UICustomCursor.current.Locked = false;
    }
}
