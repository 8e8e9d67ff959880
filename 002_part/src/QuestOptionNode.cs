/// <summary>
/// Root of all quest steps. It has no-op lifecycle hooks and a Verify that defaults to true.
/// Inverse is set whenever its XML attribute is present.
/// </summary>
public abstract class QuestOptionNode {
    protected bool inverse;

    public QuestOptionNode() {
    }

    public QuestOptionNode(QuestXml.NodeOption optionXml) {
        inverse = optionXml.inverse != null;
    }

    public virtual void Start() {
    }

    public virtual void Restart() {
    }

    public virtual bool Verify() {
        return true;
    }

    public virtual void Activate() {
    }

    public virtual void OnDestroy() {
    }
}
