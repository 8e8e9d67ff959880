/*
 * Quest check that polls the player motor's jump input every frame and completes on the first
 * jump. The isChecking flag stops Start from launching a second polling coroutine.
 */
using System.Collections;

using UnityEngine;

public class QuestJump : QuestOptionCheck {
    public QuestJump(QuestXml.Jump jumpsXml, Quest quest) : base(jumpsXml, quest) {
    }

    public override void Start() {
        if(!isChecking) {
            isChecking = true;
            QuestManager.instance.StartCoroutine(CheckJumping());
        }
    }

    private IEnumerator CheckJumping() {
        CharacterMotor jumping = QuestManager.instance.motor;

        while(!jumping.InputJump) {
            yield return new WaitForEndOfFrame();
        }
        isComplete = true;
        Debug.Log("QUEST JUMP: Complete");
    }
}
