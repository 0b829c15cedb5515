using UnityEngine;

namespace OBTAVEL
{
	/// <summary>
	/// The device's local notifications, through the game's native notifications plugin.
	/// </summary>
	public static class NativeNotifications
	{
		const string plugin_class = "com.obtavel.notifications.NotificationsPlugin";

		public static T CallNative<T>(string method, params object[] args)
		{
			using (var plugin = new AndroidJavaClass(plugin_class))
				return plugin.CallStatic<T>(method, args);
		}

		/// <summary>
		/// A notification to schedule: shown after its delay, it opens the game with its intent.
		/// </summary>
		public class Builder
		{
			readonly string title, message;
			string intent = "", background = "";
			int delay, style;

			public Builder(string title, string message)
			{
				this.title = title;
				this.message = message;
			}

			public Builder DelaySeconds(int seconds) { delay = seconds; return this; }
			public Builder OpenIntent(string intent) { this.intent = intent; return this; }
			public Builder StyleType(int style) { this.style = style; return this; }
			public Builder Background(string background) { this.background = background; return this; }

			public void Build()
			{
				CallNative<bool>("scheduleNotification", title, message, delay, intent, style, background);
			}
		}
	}
}
