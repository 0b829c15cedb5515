// Stands in for Unity's engine: network reachability, and the host's part for UI, renderers and assets (keyboard typing, resets).
using System.Runtime.CompilerServices;
using UnityEngine.UI;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static partial class Application
	{
		public static NetworkReachability internetReachability => Host.Reachability;
	}

	public static partial class Host
	{
		/// <summary>What Application.internetReachability answers; back to reachable on Reset.</summary>
		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>The player types text into the focused InputField (focused by a click on it) and presses Return.</summary>
		public static void TypeText(string text)
		{
			var field = InputField.focused;
			if (field == null) return;
			field.text += text;
			field.DeactivateInputField();
		}

#pragma warning disable CA2255 // the stand-in engine's own start, as Unity's player has
		[ModuleInitializer]
		internal static void InitUI()
		{
			AfterUpdate += Renderer.CheckVisibility;
			Resetting += () => { Reachability = NetworkReachability.ReachableViaLocalAreaNetwork; InputField.focused = null; Resources.Clear(); };
		}
	}
}
