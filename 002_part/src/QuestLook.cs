/*
 * Movement check that polls InputLook.turning every frame and completes the first time it is true.
 * The isChecking flag prevents a second polling coroutine.
 */
using System.Collections;

using UnityEngine;

public class QuestLook : QuestMovement {
    public QuestLook(QuestXml.Look looksXml, Quest quest) : base(looksXml, quest) {
    }

    public override void Start() {
        if(!isChecking) {
            isChecking = true;
            QuestManager.instance.StartCoroutine(CheckLooking());
        }
    }

    private IEnumerator CheckLooking() {
        while(!InputLook.turning) {
            yield return new WaitForEndOfFrame();
        }
        isComplete = true;
        Debug.Log("QUEST LOOK: Complete");
    }
}
