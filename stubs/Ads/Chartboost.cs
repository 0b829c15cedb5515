// Stands in for the Chartboost SDK (ChartboostSDK): static calls and events for interstitials and rewarded videos
// at a location, served by the ad stand-ins' host (network name "Chartboost", see Host.AdNoFill).
using System;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");
		readonly string name;
		CBLocation(string name) { this.name = name; }
		public override string ToString() => name;
	}

	public enum CBImpressionError { NoAdFound, ErrorDisplayingView }
	public enum CBClickError { Internal }
	public enum CBPIDataUseConsent { NoBehavioral, YesBehavioral }

	public static class CBSettings
	{
		public static void enableLogging(bool enabled) { }
	}

	// A show asks shouldDisplay* when the ad opens; the reward comes just before the dismiss.
	public static class Chartboost
	{
		public static event Action<bool> didInitialize;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial, didFailToLoadRewardedVideo;
		public static event Action<CBLocation> didDismissInterstitial, didClickInterstitial, didCacheInterstitial,
			didDismissRewardedVideo, didClickRewardedVideo, didCacheRewardedVideo, willDisplayVideo;
		public static event Func<CBLocation, bool> shouldDisplayInterstitial, shouldDisplayRewardedVideo;
		public static event Action<CBLocation, CBClickError> didFailToRecordClick;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		static bool initialized;

		static AdUnit Unit(string kind, CBLocation location) => AdUnit.Of("Chartboost", "Chartboost " + kind + " " + location);

		/// <summary>
		/// The app id and signature are ignored, and initialization always succeeds a frame later,
		/// unlike Chartboost, which checks them with its servers.
		/// </summary>
		public static void CreateWithAppId(string appId, string appSignature) => Host.AdNextFrame(() => { initialized = true; didInitialize?.Invoke(true); });
		public static bool isInitialized() => initialized;
		public static void setPIDataUseConsent(CBPIDataUseConsent consent) { }
		public static void setShouldRequestInterstitialsInFirstSession(bool shouldRequest) { }
		public static void setAutoCacheAds(bool autoCacheAds) { }

		public static void cacheInterstitial(CBLocation location) =>
			Unit("interstitial", location).Load(() => didCacheInterstitial?.Invoke(location), e => didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound));
		public static bool hasInterstitial(CBLocation location) => Unit("interstitial", location).loaded;
		/// <summary>
		/// The bool from shouldDisplayInterstitial is ignored and the ad is shown anyway, unlike
		/// Chartboost, where false stops the display.
		/// </summary>
		public static void showInterstitial(CBLocation location) =>
			Unit("interstitial", location).Show(() => shouldDisplayInterstitial?.Invoke(location), () => didDismissInterstitial?.Invoke(location));

		public static void cacheRewardedVideo(CBLocation location) =>
			Unit("rewarded", location).Load(() => didCacheRewardedVideo?.Invoke(location), e => didFailToLoadRewardedVideo?.Invoke(location, CBImpressionError.NoAdFound));
		public static bool hasRewardedVideo(CBLocation location) => Unit("rewarded", location).loaded;
		/// <summary>
		/// The reward is always 1 here, unlike Chartboost, which passes the amount set for the app.
		/// </summary>
		public static void showRewardedVideo(CBLocation location) => Unit("rewarded", location).Show(() => shouldDisplayRewardedVideo?.Invoke(location),
			() => { didCompleteRewardedVideo?.Invoke(location, 1); didDismissRewardedVideo?.Invoke(location); });
	}
}
