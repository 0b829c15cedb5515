// Stands in for Unity's engine: Application, as an iPhone player (never the editor): a mobile player whose ad settings are local.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public static partial class Application
	{
		static readonly string root = Path.Combine(Path.GetTempPath(), "Assembly-CSharp-player-" + Environment.ProcessId);
		static Application() => AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { Directory.Delete(root, true); } catch (IOException) { } };
		public static string persistentDataPath => Directory.CreateDirectory(Path.Combine(root, "persistent")).FullName;
		public static string temporaryCachePath => Directory.CreateDirectory(Path.Combine(root, "cache")).FullName;
		public static bool isEditor => false;
		public static bool isMobilePlatform => true;
		public static RuntimePlatform platform => RuntimePlatform.IPhonePlayer;
		public static string version => "1.0";
		public static string unityVersion => "stand-in";
		public static void Quit() => Debug.Log("Application.Quit");
		public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
	}
}
