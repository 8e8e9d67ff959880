/*
 * Quest node that, on activation, shows the configured text, localized through T.UI, as a white
 * notification.
 */
using UnityEngine;

public class QuestNotify : QuestOptionNode {
    public string text;

    public QuestNotify(QuestXml.Notify notifyXml) {
        text = notifyXml.text;
    }

    public override void Activate() {
        Notify.Notification(T.UI(text), Color.white, 2f);
    }
}
