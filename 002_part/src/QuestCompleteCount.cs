/// <summary>
/// Completion prerequisite that passes once the owning quest's timesCompleted reaches the
/// configured count, or whenever ignore is set.
/// </summary>
public class QuestCompleteCount : QuestComplete {
    private Quest verify;
    private int timesCompleted;

    public QuestCompleteCount(QuestXml.Complete completesXml, Quest quest) : base(completesXml, quest) {
        verify = quest;
        timesCompleted = completesXml.count;
    }

    public override bool Verify() {
        return (verify.timesCompleted >= timesCompleted) || ignore;
    }
}
