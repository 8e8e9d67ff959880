using System;
using Blocksters.Logger;

/// <summary>
/// Log sink that discards every entry.
/// </summary>
public class NullAppender : IAppender
{
    public virtual void Log(Type type, Level level, object message, Exception ex)
    {
    }
}
