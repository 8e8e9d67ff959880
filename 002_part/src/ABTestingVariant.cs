/*
 * Abstract source of test data that subclasses implement: activation, goal and time tracking, and
 * typed lookups by element name that each take a default value.
 */
using UnityEngine;

public abstract class ABTestingVariant : MonoBehaviour
{
    public string variantName;

    protected bool _didInit;

    abstract public void Activate();
    abstract public void Deactivate();

    abstract public void TrackGoal(string goalName);
    abstract public void TrackGoal(string goalName, int value);
    abstract public void TrackTime(string goalName);

    abstract public string GetDataString(string element, string defaultValue);
    abstract public float GetDataFloat(string element, float defaultValue);
    abstract public bool GetDataBool(string element, bool defaultValue);

    #region Properties

    public bool DidInit
    {
        get { return _didInit; }
    }

	#endregion

	#region Callbacks

	/// <summary>
	/// A variant is deactivated on destroy only if it had been initialized.
	/// </summary>
	protected virtual void OnDestroy()
    {
        if (_didInit)
        {
            Deactivate();
        }
    }

	#endregion
}
