// Stands in for Unity's engine: Application, as an iPhone player (never the editor): a mobile player whose ad settings are local, online.
using System;
using System.IO;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		static readonly string root = Path.Combine(Path.GetTempPath(), "Assembly-CSharp-player-" + Environment.ProcessId);
		static Application() => AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { Directory.Delete(root, true); } catch (IOException) { } };
		/// <summary>
		/// This is a per-process temporary folder that is deleted when the process exits, so saved
		/// data does not outlast a run as it does in Unity.
		/// </summary>
		public static string persistentDataPath => Directory.CreateDirectory(Path.Combine(root, "persistent")).FullName;
		public static string temporaryCachePath => Directory.CreateDirectory(Path.Combine(root, "cache")).FullName;
		public static bool isEditor => false;
		public static bool isMobilePlatform => true;
		public static RuntimePlatform platform => RuntimePlatform.IPhonePlayer;
		public static string version => "1.0";
		public static string unityVersion => "stand-in";
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
		public static void Quit() => Debug.Log("Application.Quit");
		public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
	}
}
