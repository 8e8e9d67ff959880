/// <summary>
/// Quest node that adds its quest to the manager's active quests and turns on progress saving.
/// </summary>
public sealed class QuestJournal : QuestOptionNode {
    private Quest quest;

    public QuestJournal(Quest quest) {
        this.quest = quest;
    }

    public override void Activate() {
        QuestManager.instance.AddActiveQuest(quest);
        quest.saveProgress = true;
    }
}
