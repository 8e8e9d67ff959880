using System;

using Blocksters.Logger;

using UnityEngine;

/// <summary>
/// Maps logger levels onto Unity console calls. Error and above use LogError, plus the exception if
/// there is one; Warn level uses LogWarning; lower levels use Log. A null level produces a warning
/// and nothing more.
/// </summary>
public class UnityAppender : IAppender
{
    public virtual void Log(Type type, Level level, object message, Exception ex)
    {
        if (level == null)
        {
            Debug.LogWarning("got null level with message " + message);
            return;

        }
        if (level >= Level.Error)
        {
            Debug.LogError(message);
            // Exceptions are printed only at error level and above.
            if (ex != null)
            {
                Debug.LogException(ex);
            }
        }
        else if (level >= Level.Warn)
        {
            Debug.LogWarning(message);
        }
        else
        {
            Debug.Log(message);
        }
    }
}
