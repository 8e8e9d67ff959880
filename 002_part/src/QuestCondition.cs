/*
 * Quest conditions answer a yes/no check through the virtual CheckCondition: the base type always
 * passes, the joystick variant passes only while ControllerCheck reports a controller, and the
 * standalone variant never passes.
 */
using UnityEngine;

public class QuestCondition : QuestStepNode
{
    public QuestCondition(QuestXml.Condition conditionXml, Quest quest)
        : base(conditionXml, quest)
    {
    }
    public virtual bool CheckCondition()
    {
        return true;
    }
}

public class QuestConditionJoystick : QuestCondition
{
    public QuestConditionJoystick(QuestXml.Condition conditionXml, Quest quest)
        : base(conditionXml, quest)
    {}

    public override bool CheckCondition()
    {
        return ControllerCheck.hasController;
    }
}

public class QuestConditionStandalone : QuestCondition
{
    public QuestConditionStandalone(QuestXml.Condition conditionXml, Quest quest)
        : base(conditionXml, quest)
    {
    }
    public override bool CheckCondition()
    {
        return false;
    }
}
