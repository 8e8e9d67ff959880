/// <summary>
/// Base check that passes once a subclass sets isComplete, or when ignore is set.
/// </summary>
public class QuestOptionCheck : QuestOptionAction {
    protected bool isComplete;
    protected bool isChecking;

    public QuestOptionCheck(QuestXml.Action actionXml, Quest quest) : base(actionXml,  quest) {
    }

    public override bool Verify() {
        return isComplete || ignore;
    }
}
