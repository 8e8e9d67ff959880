/*
 * Quest node that passes after the player's health raises OnDeath. Activate clears the flag and
 * unsubscribes, so a later Start waits for a new death.
 */
using UnityEngine;

public class QuestDeath : QuestOptionNode {
    private PlayerHealth health;
    private bool isComplete;
    public QuestDeath() {
    }

    public override void Start() {
        health = QuestManager.instance.health;
        health.OnDeath -= OnDeath;
        health.OnDeath += OnDeath;
    }

    public override bool Verify() {
        return isComplete;
    }

    public override void Activate() {
        isComplete = false;
        health.OnDeath -= OnDeath;
    }

    private void OnDeath() {
        isComplete = true;
    }
}
