/// <summary>
/// Base for quest actions bound to a quest. Ignore and reset are true whenever their XML attribute
/// exists, whatever its value.
/// </summary>
public class QuestOptionAction : QuestOptionNode {
    protected Quest quest;
    protected bool ignore;
    protected bool reset;

    protected QuestOptionAction(QuestXml.Action actionXml, Quest quest) : base(actionXml) {
        this.quest = quest;

        ignore = actionXml.ignore != null;
        reset = actionXml.reset != null;

    }
}
