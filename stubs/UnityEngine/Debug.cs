// Stands in for Unity's engine: Debug (messages go to Host.Log).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) => Host.Write(message?.ToString() ?? "Null");
		public static void LogWarning(object message) => Host.Write("Warning: " + message);
		public static void LogError(object message) => Host.Write("Error: " + message);
		public static void LogException(Exception exception) => Host.Write("Exception: " + exception);
	}
}
