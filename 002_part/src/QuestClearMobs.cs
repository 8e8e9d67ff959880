/*
 * Quest node that calls the mob manager's ClearMobs when activated.
 */
using UnityEngine;

public class QuestClearMobs : QuestOptionNode {
    public QuestClearMobs() {
    }

    public override void Activate() {
        MOBManagement manager = QuestManager.instance.mobManager;
        manager.ClearMobs();

        Debug.Log("QUEST CLEAR MOBS");
    }
}
