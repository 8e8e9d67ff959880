/*
 * Collect step that, on activation, stops listening and takes the required item count out of the
 * inventory.
 */
using UnityEngine;

public class QuestRemove : QuestCollect {
    public QuestRemove(QuestXml.Collect collectsXml, Quest quest) : base(collectsXml, quest) {
    }

    public override void Activate() {
        QuestManager manager = QuestManager.instance;

        InventoryCollector inventory = manager.collector;

        ItemSlot.OnAnyItemChange -= OnItemCollected;
        // With an unknown item there is nothing to remove and no notification.
        if(item == null) {
            return;
        }
        // With ignore set nothing is removed, but the removal notification is still posted.
        if(!ignore) {
            inventory.Remove(item.name, item.data, item.count);
        }
        Notify.Notification(T.Items("Remove_Item", item.count.ToString(), item.itemName), Color.white, 2f);
    }
}
