// Stands in for Google Mobile Ads (GoogleMobileAds.Api), the network's SDK: the calls that the AdMob providers make,
// served by the ad stand-ins' host (network name "Google", see Host.AdNoFill).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		/// <summary>
		/// This does nothing, so no SDK setup happens, unlike Google Mobile Ads, where this call
		/// starts the SDK's initialization.
		/// </summary>
		public static void Initialize(string appId) { }
		public static void SetiOSAppPauseOnBackground(bool pause) { }
	}

	public class AdRequest
	{
		public readonly Dictionary<string, string> Extras = new Dictionary<string, string>();
		public bool? TagForChildDirectedTreatment;

		public class Builder
		{
			readonly AdRequest request = new AdRequest();
			public Builder TagForChildDirectedTreatment(bool tag) { request.TagForChildDirectedTreatment = tag; return this; }
			public Builder AddExtra(string key, string value) { request.Extras[key] = value; return this; }
			public AdRequest Build() => request;
		}
	}

	/// <summary>
	/// This carries no type or amount, unlike the SDK's Reward, which exposes both.
	/// </summary>
	public class Reward : EventArgs { }

	public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight }

	public class AdSize
	{
		public readonly int Width, Height;
		public AdSize(int width, int height) { Width = width; Height = height; }
	}

	// Shown once loaded, unless hidden.
	public class BannerView
	{
		readonly AdUnit unit;
		public event EventHandler<EventArgs> OnAdLoaded, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		/// <summary>
		/// The size and position are ignored, so nothing here places or sizes the banner, unlike
		/// the SDK.
		/// </summary>
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { unit = new AdUnit("Google", adUnitId); unit.Banner(true); }
		/// <summary>
		/// The request's extras and child-directed tag are ignored here, unlike the SDK, which
		/// sends them with the ad request.
		/// </summary>
		public void LoadAd(AdRequest request) => unit.Load(() => OnAdLoaded?.Invoke(this, EventArgs.Empty), Failed);
		public void Show() => unit.Banner(true);
		public void Hide() => unit.Banner(false);
		public void Destroy() => unit.Destroy();
		public string MediationAdapterClassName() => InterstitialAd.adapter;
		void Failed(string message) => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = message });
	}

	public class InterstitialAd
	{
		internal const string adapter = "GoogleMobileAds.AdMobAdapter";
		readonly AdUnit unit;
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public InterstitialAd(string adUnitId) { unit = new AdUnit("Google", adUnitId); }
		public void LoadAd(AdRequest request) => unit.Load(() => OnAdLoaded?.Invoke(this, EventArgs.Empty), Failed);
		public bool IsLoaded() => unit.loaded;
		public void Show() => unit.Show(() => OnAdOpening?.Invoke(this, EventArgs.Empty), () => OnAdClosed?.Invoke(this, EventArgs.Empty));
		public void Destroy() => unit.Destroy();
		/// <summary>
		/// This gives the same fixed adapter name whether or not an ad has loaded, unlike the SDK,
		/// which names the adapter of the network that served the ad.
		/// </summary>
		public string MediationAdapterClassName() => adapter;
		void Failed(string message) => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = message });
	}

	// One rewarded video for the app, loaded for an ad unit at a time; the reward comes just before the close.
	public class RewardBasedVideoAd
	{
		static RewardBasedVideoAd instance;
		AdUnit unit;
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<Reward> OnAdRewarded;

		static RewardBasedVideoAd() => Host.Resetting += () => instance = null;
		public static RewardBasedVideoAd Instance => instance ?? (instance = new RewardBasedVideoAd());

		public void LoadAd(AdRequest request, string adUnitId)
		{
			unit = new AdUnit("Google", adUnitId);
			unit.Load(() => OnAdLoaded?.Invoke(this, EventArgs.Empty), Failed);
		}

		public bool IsLoaded() => unit != null && unit.loaded;
		public void Show() => unit?.Show(() => OnAdOpening?.Invoke(this, EventArgs.Empty),
			() => { OnAdRewarded?.Invoke(this, new Reward()); OnAdClosed?.Invoke(this, EventArgs.Empty); });
		public string MediationAdapterClassName() => InterstitialAd.adapter;
		void Failed(string message) => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = message });
	}
}
