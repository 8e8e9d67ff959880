/*
 * Base for quest transforms. Create returns the animated lerp variant when the XML has a lerp
 * element, and the static placement otherwise.
 */
using UnityEngine;

public abstract class QuestTransformBase {
    public GameObject location;

    public static QuestTransformBase Create(QuestXml.Transform transXml) {
        if(transXml.lerp != null) {
            return new QuestTransformLerp(transXml);
        } else {
            return new QuestTransform(transXml);
        }
    }

    public abstract void Activate(GameObject child, GameObject parent = null);
}
