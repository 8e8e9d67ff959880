/// <summary>
/// Completion prerequisite on player level. The configured level is stored minus one, so XML level
/// 5 passes once curLvl is 4 or more. Level-ups trigger an availability recheck until Activate
/// unsubscribes.
/// </summary>
public class QuestCompleteLevel : QuestComplete {
    private int level;

    public QuestCompleteLevel(QuestXml.Complete completesXml, Quest quest) : base(completesXml, quest) {
        level = completesXml.level - 1;
    }

    public override void Start() {
        QuestManager.instance.playerExp.OnLevelUp -= CheckLevelUp;
        QuestManager.instance.playerExp.OnLevelUp += CheckLevelUp;
    }

    public override bool Verify() {
        return (QuestManager.instance.playerExp.curLvl >= level) || ignore;
    }

    public override void Activate() {
        QuestManager.instance.playerExp.OnLevelUp -= CheckLevelUp;
    }

    private void CheckLevelUp(int level) {
        quest.CheckAvailable();
    }
}
