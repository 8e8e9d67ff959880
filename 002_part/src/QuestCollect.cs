/*
 * Quest action that needs the inventory collector to hold a configured item and count. Start
 * subscribes to every item-slot change and marks the cached result dirty. Each matching change is
 * rechecked at the end of that frame, posts a red or green progress notification and marks the
 * cache dirty again. Verify queries the collector only while the cache is dirty. Activate and
 * OnDestroy unsubscribe, and QuestRemove builds on this class.
 */
using System.Collections;

using UnityEngine;

public class QuestCollect : QuestOptionAction {
    protected InvGameItem item;
    /// <summary>
    /// Latches after the completion notification, so it is not repeated until the amount falls
    /// below the goal again.
    /// </summary>
    protected bool didComplete;
    protected bool verify;
    protected bool dirty;

    public QuestCollect(QuestXml.Collect collectsXml, Quest quest) : base(collectsXml, quest) {
        InvBaseItem baseItem = InvDatabase.FindByName(collectsXml.item);

        if(baseItem != null) {
            // An unknown item name leaves item null, so Verify fails unless ignore is set.
            item = InvDatabase.CreateItem(collectsXml.item, (byte)collectsXml.data, collectsXml.count);
        } else {
            Debug.LogWarning("QUEST COLLECT: Invalid item " + collectsXml.item + " in quest " + quest.title);
        }
    }

    /// <summary>
    /// Clamps the amount to the required count. For example, holding 7 of 5 shows 5/5 in green, and
    /// holding 3 shows 3/5 in red.
    /// </summary>
    public static string GetDesc(InvGameItem item, int amount) {
        if(amount > item.count) {
            amount = item.count;
        }
        return T.Quests(amount < item.count ? "Collect {0}: [FF0000]{1}/{2}[-]" : "Collect {0}: [00FF00]{1}/{2}[-]",
                        item.itemName,
                        amount,
                        item.count);
    }

    public override void Start() {
        dirty = true;

        // Removing the handler first keeps repeated Start calls from attaching it twice.
        ItemSlot.OnAnyItemChange -= OnItemCollected;
        ItemSlot.OnAnyItemChange += OnItemCollected;
    }

    public override void OnDestroy() {
        ItemSlot.OnAnyItemChange -= OnItemCollected;
    }

    public override bool Verify() {
        if(dirty) {
            dirty = false;
            verify = ignore || (item != null && QuestManager.instance.collector.CanRemove(item));
        }
        return verify;
    }

    public override void Activate() {
        ItemSlot.OnAnyItemChange -= OnItemCollected;
    }

    protected void OnItemCollected(InvGameItem loot) {
        QuestManager.instance.StartCoroutine(_OnItemCollected(loot));
    }

    private IEnumerator _OnItemCollected(InvGameItem loot) {
        yield return new WaitForEndOfFrame();

        if(loot == null) {
            // A null argument falls back to the item currently being dragged in the UI.
            loot = UIItemSlot.draggedItem;
        }
        // Only the same base item with the same data value counts as a match.
        if(loot != null && item != null && loot.baseItem == item.baseItem && loot.data == item.data) {
            dirty = true;

            QuestManager manager = QuestManager.instance;
            int amount = manager.collector.Count(item.name, item.data);

            if(amount < item.count) {
                didComplete = false;
                Notify.Notification(GetDesc(item, amount), Color.white, 2f);
            } else if(!didComplete) {
                didComplete = true;
                Notify.Notification(GetDesc(item, item.count), Color.white, 2f);
            }
        }
    }
}
