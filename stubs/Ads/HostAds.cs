// Stands in for the ad networks' servers and the device's screen: the host's controls of the ad SDK stand-ins
// (which ad units or networks answer 'no fill', which ads are on screen) and the networks' answers, a frame later.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static partial class Host
	{
		/// <summary>Ad units, or networks (Google, Chartboost, Kidoz, InMobi, AppLovin), whose loads answer 'no fill'.</summary>
		public static readonly HashSet<string> AdNoFill = new HashSet<string>();
		/// <summary>The ad units on screen: a banner while shown, a full-screen ad from opened to closed.</summary>
		public static readonly HashSet<string> AdsOnScreen = new HashSet<string>();
		static Action adCalls;

#pragma warning disable CA2255 // hooks the frame as the stand-in assembly loads
		[ModuleInitializer]
		internal static void InitAds()
		{
			BeforeUpdate += () => { var due = adCalls; adCalls = null; Raise(due); };
			Resetting += () => { adCalls = null; AdNoFill.Clear(); AdsOnScreen.Clear(); AdUnit.named.Clear(); };
		}
#pragma warning restore CA2255

		internal static void AdNextFrame(Action call) => adCalls += call;
	}

	// One ad unit of a network: it loads on the next frame, or answers 'no fill' if the host says so; a loaded
	// full-screen ad is used up by its show, opened on the next frame and closed the frame after.
	internal sealed class AdUnit
	{
		internal static readonly Dictionary<string, AdUnit> named = new Dictionary<string, AdUnit>();
		readonly string network, id;
		bool live = true, shown;
		public bool loaded;

		public AdUnit(string network, string id) { this.network = network; this.id = id; }

		// The unit that an SDK with static calls names by its id.
		public static AdUnit Of(string network, string id) => named.TryGetValue(id, out var unit) ? unit : named[id] = new AdUnit(network, id);

		public void Load(Action done, Action<string> failed) => Host.AdNextFrame(() =>
		{
			if (!live) return;
			if (Host.AdNoFill.Contains(id) || Host.AdNoFill.Contains(network)) { loaded = false; failed("No fill"); return; }
			loaded = true;
			if (shown) Banner(true);
			done();
		});

		public void Show(Action opened, Action closed)
		{
			if (!loaded) return;
			loaded = false;
			Host.AdNextFrame(() => { Host.AdsOnScreen.Add(id); opened(); Host.AdNextFrame(() => { Host.AdsOnScreen.Remove(id); closed(); }); });
		}

		// A banner is on screen while shown and loaded.
		public void Banner(bool shown)
		{
			this.shown = shown;
			if (shown && loaded && live) Host.AdsOnScreen.Add(id); else Host.AdsOnScreen.Remove(id);
		}

		public void Destroy() { Banner(false); live = loaded = false; }
	}
}
