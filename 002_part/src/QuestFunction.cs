/*
 * Quest node that sends the configured message name to a looked-up game object when activated.
 */
using UnityEngine;

public class QuestFunction : QuestOptionNode {
    private GameObject obj;
    private string call;

    public QuestFunction(QuestXml.Function functionXml) {
        obj = QuestManager.FindFunction(functionXml.obj);

        call = functionXml.call;
    }

    public override void Activate() {
        obj.SendMessage(call);
    }
}
