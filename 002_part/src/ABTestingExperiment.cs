/*
 * Base for components that read one setting from an assigned variant; subclasses set _didInit once
 * Activate has applied it.
 */
using UnityEngine;

public abstract class ABTestingExperiment : MonoBehaviour
{
    protected bool _didInit;
    [SerializeField]
    protected internal ABTestingVariant _variant;

    abstract public void Activate();
    abstract public void Deactivate();

    #region Properties

    public bool DidInit
    {
        get { return _didInit; }
    }

    public ABTestingVariant Variant
    {
        get { return _variant; }
    }

	#endregion
}
