using System;

namespace Blocksters.Logger
{
	/// <summary>Receives the engine's log messages (see LogManager.Configure).</summary>
	public interface IAppender
	{
		void Log(Type type, Level level, object message, Exception ex);
	}
}
