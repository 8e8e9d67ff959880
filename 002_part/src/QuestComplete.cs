/*
 * Base for quest completion prerequisites. Create picks the subtype from the first XML field that
 * is set, in this order: quest title, non-zero level, item name, count above one.
 */
using UnityEngine;

public class QuestComplete : QuestOptionAction {
    protected QuestComplete(QuestXml.Complete completesXml, Quest quest) : base(completesXml, quest) {
    }

    public static QuestComplete Create(QuestXml.Complete completesXml, Quest quest) {
        if(!string.IsNullOrEmpty(completesXml.quest)) {
            return new QuestCompleteStep(completesXml, quest);
        } else if(completesXml.level != 0) {
            return new QuestCompleteLevel(completesXml, quest);
        } else if(!string.IsNullOrEmpty(completesXml.item)) {
            return new QuestCompleteItem(completesXml, quest);
        } else if(completesXml.count > 1) {
            return new QuestCompleteCount(completesXml, quest);
        } else {
            Debug.LogWarning("QUEST COMPLETE: Invalid type");
        }
        // Reached when nothing matched, for example count 1 with no other field set, so the caller
        // gets null.
        return null;
    }
}
