/*
 * Completion prerequisite that passes while the inventory collector can remove the configured item
 * and count. Item-slot changes for the same base item and data mark the cached result dirty and
 * ask the quest to recheck availability. Activate and OnDestroy stop listening.
 */
using System.Collections;

using UnityEngine;

public class QuestCompleteItem : QuestComplete {
    protected InvGameItem item;
    protected bool verify;
    protected bool dirty;

    public QuestCompleteItem(QuestXml.Complete completesXml, Quest quest) : base(completesXml, quest) {
        item = InvDatabase.CreateItem(completesXml.item, (byte)completesXml.data, completesXml.count);
    }

    public override void Start() {
        dirty = true;

        // Removing the handler first prevents a double subscription when Start runs again.
        ItemSlot.OnAnyItemChange -= OnItemCollected;
        ItemSlot.OnAnyItemChange += OnItemCollected;
    }

    public override void OnDestroy() {
        ItemSlot.OnAnyItemChange -= OnItemCollected;
    }

    /// <summary>
    /// Recomputes only after Start or a matching change, and otherwise returns the cached value.
    /// </summary>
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

    private void OnItemCollected(InvGameItem loot) {
        QuestManager.instance.StartCoroutine(_OnItemCollected(loot));
    }

    private IEnumerator _OnItemCollected(InvGameItem loot) {
        yield return new WaitForEndOfFrame();

        if(loot == null) {
            // A null argument falls back to the dragged item. The check runs one end of frame
            // after the event.
            loot = UIItemSlot.draggedItem;
        }
        if(loot != null && item != null && loot.baseItem == item.baseItem && loot.data == item.data) {
            dirty = true;
            quest.CheckAvailable();
        }
    }
}
