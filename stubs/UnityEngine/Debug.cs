// Stands in for Unity's engine: Debug (messages go to Host.Log).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) => Host.Write(message?.ToString() ?? "Null");
		public static void Log(object message, Object context) => Log(message);
		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
		public static void LogWarning(object message) => Host.Write("Warning: " + message);
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogError(object message) => Host.Write("Error: " + message);
		public static void LogError(object message, Object context) => LogError(message);
		public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
		public static void LogException(Exception exception) => Host.Write("Exception: " + exception);
		public static void LogException(Exception exception, Object context) => LogException(exception);
	}
}
