/*
 * Base for a service manager whose status is static, so all subclass instances share one status.
 * Enabling a component calls Activate while that status is Disabled, and ActivateInit raises the
 * shared static OnInit event.
 */
using System;
using UnityEngine;

public abstract class ABTestingManager : MonoBehaviour
{
    public string appId;
    public string appKey;

    /// <summary>
    /// Starts as Disabled, the enum's first value, until a subclass changes it.
    /// </summary>
    protected static TestingStatus _status;

    public static event Action OnInit;

    #region Enums

    protected enum TestingStatus
    {
        Disabled,
        Enabled,
        Failed
    }

    #endregion

    #region Properties

    public static bool StatusDisabled
    {
        get { return _status == TestingStatus.Disabled; }
    }

    public static bool StatusEnabled
    {
        get { return _status == TestingStatus.Enabled; }
    }

    public static bool StatusFailed
    {
        get { return _status == TestingStatus.Failed; }
    }

	#endregion

    #region Functions

    abstract protected void Activate();

    #endregion

    #region Callbacks

    protected virtual void OnEnable()
    {
        if (StatusDisabled)
        {
            Activate();
        }
    }

    #endregion

    #region Helper

    /// <summary>
    /// Does nothing when no handler is subscribed.
    /// </summary>
    protected void ActivateInit()
    {
        if (OnInit != null)
        {
            OnInit();
        }
    }

    #endregion
}
