/*
 * Quest condition that looks for a child of the mob manager whose name is the mob name plus the
 * "(Clone)" suffix. Inverse flips the result.
 */
using UnityEngine;

public class QuestExistMobs : QuestOptionNode {
    private string mob;

    public QuestExistMobs(QuestXml.ExistMobs existXml) : base(existXml) {
        mob = existXml.name + "(Clone)";
    }

    public override bool Verify() {
        MOBManagement manager = QuestManager.instance.mobManager;
        foreach(Transform child in manager.transform) {
            if(child.name == mob) {
                return !inverse;
            }
        }
        return inverse;
    }
}
