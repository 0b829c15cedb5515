// Stands in for the Kidoz SDK (KidozSDK): static calls and events for one banner, interstitial and rewarded ad,
// served by the ad stand-ins' host (network name "Kidoz", see Host.AdNoFill).
using System;
using UnityEngine;

namespace KidozSDK
{
	// A failed load answers 'no offers'; the reward comes just before the rewarded ad's close.
	public class Kidoz
	{
		public enum BANNER_POSITION { BOTTOM, BOTTOM_LEFT, BOTTOM_RIGHT, TOP, TOP_LEFT, TOP_RIGHT }

		public static Kidoz Instance { get; private set; }
		public static event Action<string> initSuccess, initError, bannerReady, bannerError, bannerNoOffers, bannerContentLoaded, bannerContentLoadFailed,
			interstitialOpen, interstitialClose, interstitialReady, interstitialOnLoadFail, interstitialOnNoOffers,
			onRewardedDone, rewardedOpen, rewardedClose, rewardedReady, rewardedOnLoadFail, rewardedOnNoOffers;

		static AdUnit Unit(string kind) => AdUnit.Of("Kidoz", "Kidoz " + kind);

		public static void Create() => Instance = new Kidoz();
		public static void SetiOSAppPauseOnBackground(bool pause) { }
		public static void init(string publisherId, string securityToken) => Host.AdNextFrame(() => initSuccess?.Invoke(publisherId));

		public static void loadBanner(bool autoShow, BANNER_POSITION position) => Unit("banner").Load(() => bannerReady?.Invoke(""), e => bannerNoOffers?.Invoke(e));
		public static void setBannerPosition(BANNER_POSITION position) { }
		public static void showBanner() => Unit("banner").Banner(true);
		public static void hideBanner() => Unit("banner").Banner(false);

		public static void loadInterstitialAd(bool autoShow) => Unit("interstitial").Load(() => interstitialReady?.Invoke(""), e => interstitialOnNoOffers?.Invoke(e));
		public static bool getIsInterstitialLoaded() => Unit("interstitial").loaded;
		public static void showInterstitial() => Unit("interstitial").Show(() => interstitialOpen?.Invoke(""), () => interstitialClose?.Invoke(""));

		public static void loadRewardedAd(bool autoShow) => Unit("rewarded").Load(() => rewardedReady?.Invoke(""), e => rewardedOnNoOffers?.Invoke(e));
		public static bool getIsRewardedLoaded() => Unit("rewarded").loaded;
		public static void showRewarded() => Unit("rewarded").Show(() => rewardedOpen?.Invoke(""), () => { onRewardedDone?.Invoke(""); rewardedClose?.Invoke(""); });
	}
}
