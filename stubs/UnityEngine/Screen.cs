// Stands in for Unity's engine: Screen (1920x1080 unless the host sets a resolution).
namespace UnityEngine
{
	public static class SleepTimeout
	{
		public const int NeverSleep = -1, SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
		internal static void Reset() { SetResolution(1920, 1080, true); sleepTimeout = SleepTimeout.SystemSetting; }
	}
}
