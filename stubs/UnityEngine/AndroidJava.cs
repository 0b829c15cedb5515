// Stands in for Unity's Java bridge and, behind it, the device's native notifications plugin, the one Java class the
// game calls: it keeps the notifications scheduled on this device until the host resets, and lists them; a call that
// the plugin does not answer here gives the type's default.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class AndroidJavaClass : IDisposable
	{
		static readonly List<string> scheduled = new List<string>();

#pragma warning disable CA2255 // hooks the host's reset as the stand-in assembly loads
		[ModuleInitializer]
		internal static void Init() => Host.Resetting += scheduled.Clear;
#pragma warning restore CA2255

		public AndroidJavaClass(string className) { }

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (methodName == "scheduleNotification")
				scheduled.Add(string.Join("|", args));
			else if (methodName == "getAllSavedNotificationsString")
				return (T)(object)string.Join("\n", scheduled);
			return default;
		}

		public void Dispose() { }
	}
}
