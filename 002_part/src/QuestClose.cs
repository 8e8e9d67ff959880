/*
 * Quest node that, when activated, sets the manager's closeWindow flag and then closes the quest
 * panel.
 */
using UnityEngine;

public class QuestClose : QuestOptionNode {
    public QuestClose() {
    }

    public override void Activate() {
        QuestManager manager = QuestManager.instance;
        manager.closeWindow = true;
        manager.ClosePanel();

        Debug.Log("QUEST CLOSE");
    }
}
