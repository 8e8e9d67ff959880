using System;

namespace Blocksters.Logger
{
	/// <summary>Sends the engine's log messages to the appender set by Configure; nothing is logged before that.</summary>
	public static class LogManager
	{
		private static IAppender appender;

		public static void Configure(IAppender target)
		{
			appender = target;
		}

		public static void Log(Type type, Level level, object message, Exception ex = null)
		{
			IAppender a = appender;
			if (a != null) {
				a.Log(type, level, message, ex);
			}
		}
	}
}
