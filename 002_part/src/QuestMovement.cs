/// <summary>
/// Base for movement checks that parses the XML direction string into Direction. Its protected
/// constructor means only subclasses can create one.
/// </summary>
public class QuestMovement : QuestOptionCheck {
    public enum Direction {
        Forward,
        Backward,
        Up,
        Down,
        Left,
        Right,
        Any
    }

    protected QuestMovement.Direction direction;

    protected QuestMovement(QuestXml.Movement movementsXml, Quest quest) : base(movementsXml, quest) {
        direction = Helper.ParseEnum<QuestMovement.Direction>(movementsXml.direction);
    }
}
