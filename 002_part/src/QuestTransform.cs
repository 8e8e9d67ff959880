/*
 * Places a game object using an XML position, a rotation about z and an x/y scale. If a parent is
 * given, or a location was found, the object is reparented to it first.
 */
using UnityEngine;

public class QuestTransform : QuestTransformBase {
    public Vector3 position;
    public float angle;
    public Vector2 scale;

    public QuestTransform(QuestXml.Transform transXml) {
        location = QuestManager.FindLocation(transXml.location);

        QuestXml.Position pos = transXml.position;
        if(pos != null) {
            position = new Vector3(pos.x, pos.y, pos.z);
        }
        QuestXml.Rotation rot = transXml.rotation;
        if(rot != null) {
            angle = rot.angle;
        }
        QuestXml.Scale scl = transXml.scale;
        if(scl != null) {
            scale = new Vector2(scl.x, scl.y);
        } else {
            // A zero scale marks "not configured", which AdjustScale later resolves.
            scale = Vector2.zero;
        }
    }

    /// <summary>
    /// Copies the child's local scale before reparenting and writes it back afterwards, because
    /// setting Transform.parent keeps the world scale by changing the local scale.
    /// </summary>
    public static void Set(GameObject child, GameObject parent) {
        Vector3 scale = Vector3.one;
        scale.Scale(child.transform.localScale);

        child.layer = parent.layer;
        child.transform.parent = parent.transform;
        child.transform.localScale = scale;
    }

    public override void Activate(GameObject child, GameObject parent = null) {
        if(parent != null) {
            Set(child, parent);
        } else if(location != null) {
            Set(child, location);
        }

        Transform trans = child.transform;

        // Runs after reparenting, so a widget's scale is read in its new parent space.
        AdjustScale(trans);

        trans.localPosition = position;
        trans.localRotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
        trans.localScale = new Vector3(scale.x, scale.y, 1f);
    }

    /// <summary>
    /// Without an XML scale, the first call caches the widget's current x/y scale, or one for
    /// non-widgets, in the field. Later calls reuse that cached value.
    /// </summary>
    public void AdjustScale(Transform trans) {
        if(scale == Vector2.zero) {
            UIWidget widget = trans.GetComponent<UIWidget>();
            if(widget != null) {
                scale = new Vector2(trans.localScale.x, trans.localScale.y);
            } else {
                scale = Vector2.one;
            }
        }
    }
}
