/*
 * Quest action that counts items consumed by the player or a named pet. Start restores the saved
 * count from character prefs and subscribes to the eat or loot consume event only while the goal
 * is unmet. Each matching event increments the count, saves it under a key built from quest title,
 * step, target and item, and posts a progress notification. Activate and OnDestroy unsubscribe.
 */
using UnityEngine;

public class QuestConsume : QuestOptionAction {
    /// <summary>
    /// The value "Player" selects EatTool events. Any other value is parsed as a pet type and uses
    /// Loot events.
    /// </summary>
    private string target;
    private InvGameItem item;
    private int count;
    private int consumed;

    public QuestConsume(QuestXml.Consume consumeXml, Quest quest) : base(consumeXml, quest) {
        target = consumeXml.target;

        if(!string.IsNullOrEmpty(consumeXml.item)) {
            InvBaseItem baseItem = InvDatabase.FindByName(consumeXml.item);

            if(baseItem != null) {
                item = InvDatabase.CreateItem(consumeXml.item, (byte)consumeXml.data, consumeXml.count);
            } else {
                Debug.LogWarning("QUEST CONSUME: Invalid item " + consumeXml.item + " in quest " + quest.title);
            }
        }
        count = consumeXml.count;
    }

    public override void Start() {
        // Reloaded on every Start. For example, with count 3 and 1 saved, two more matching events
        // complete the step.
        consumed = CharPrefs.Current().GetInt(PrefsKey(quest.title, quest.StepID, target, item), 0);

        if(target == "Player") {
            EatTool.OnConsume -= OnConsume;
            // Once the saved count already meets the goal, no handler is attached.
            if(consumed < count) {
                EatTool.OnConsume += OnConsume;
            }
        } else {
            Loot.OnConsume -= OnConsume;
            if(consumed < count) {
                Loot.OnConsume += OnConsume;
            }
        }
    }

    public override void OnDestroy() {
        if(target == "Player") {
            EatTool.OnConsume -= OnConsume;
        } else {
            Loot.OnConsume -= OnConsume;
        }
    }

    public static string PrefsKey(string title, string step, string target, InvGameItem item) {
        // With no item configured, the key and the description use "Food" in its place.
        return "Quest: " + title + " " + step + " " + target + " consume " + (item != null ? item.name : "Food");
    }

    public static string GetDesc(string target, InvGameItem item, int consumed, int count) {
        return T.Quests(consumed < count ? "Have {0} consume {1}: [FF0000]{2}/{3}[-]" : "Have {0} consume {1}: [00FF00]{2}/{3}[-]",
                        target == "Player" ? T.UI("Player") : PetNames.GetPetName(Helper.ParseEnum<PetNames.Type>(target)),
                        item != null ? item.itemName : T.ItemNames("Food"),
                        consumed,
                        count);
    }

    public override bool Verify() {
        return ignore || !(consumed < count);
    }

    public override void Activate() {
        OnDestroy();
    }

        protected void OnConsume(string target, InvBaseItem item) {
        // Counts only while below the goal and only for this target. If an item is configured, the
        // names must match; otherwise any item counts.
        if(consumed < count && target == this.target) {
            if(this.item != null) {
                if(item.name == this.item.name) {
                    ActivateConsume();
                }
            } else {
                ActivateConsume();
            }
        }
    }

    private void ActivateConsume() {
        consumed++;
        CharPrefs.Current().SetInt(PrefsKey(quest.title, quest.StepID, target, item), consumed);
        Notify.Notification(GetDesc(target, item, consumed, count), Color.white, 2f);
    }
}
