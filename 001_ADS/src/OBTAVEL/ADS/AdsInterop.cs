using System;

namespace OBTAVEL.ADS
{
	/// <summary>
	/// Joins the game's ad calls (ManagerGoogle, the banner lifecycles, billing) to the mediation
	/// (AdsManager) and raises the ads' events. A close is raised while its shown flag is still set,
	/// so that a handler can tell an ad's real close from the one sent for a failed show.
	/// </summary>
	public static class AdsInterop
	{
		public static event Action<bool> OnAdsEnabled;
		public static event Action OnInterstitialShown, OnInterstitialClosed, OnRewardedShown, OnRewardedClosed, OnRewardedCompleted;
		public static event Action<AdType, string, bool> OnStatusChanged;
		public static event Action<AdPosition, AdSize> OnRefreshBannerAd;

		public static bool ads_enabled { get; set; } = true;
		public static bool interstitial_shown { get; private set; }
		public static bool rewarded_shown { get; private set; }
		public static AdsManager manager { get; internal set; }

		/// <summary>
		/// Starts the managers once one exists: rewarded always, banner and interstitial if enabled.
		/// </summary>
		public static void InitialiseAds(bool enabled)
		{
			manager.Start(enabled);
		}

		public static void EnableAds(bool enabled)
		{
			ads_enabled = enabled;
			if (manager != null)
				manager.Enable(enabled);
			if (OnAdsEnabled != null)
				OnAdsEnabled(enabled);
		}

		public static void SetConsent(bool consent)
		{
			if (manager != null)
				manager.SetConsent(consent);
		}

		public static bool ShowInterstitialAd()
		{
			return manager != null && manager.interstitial.Show();
		}

		public static bool ShowRewarded()
		{
			return manager != null && manager.rewarded.Show();
		}

		public static void RefreshBannerAd(AdPosition ad_pos, AdSize ad_size)
		{
			if (OnRefreshBannerAd != null)
				OnRefreshBannerAd(ad_pos, ad_size);
		}

		public static void ShowBannerAd(bool not_used_arg)
		{
			if (manager != null)
				manager.banner.Show(not_used_arg);
		}

		public static void HideBannerAd()
		{
			if (manager != null)
				manager.banner.Hide();
		}

		// No network serves native ads, so the native banner has nothing to show.
		public static void RefreshNativeAd(AdPosition ad_pos, AdSize ad_size) { }
		public static void ShowNativeAd(bool not_used_arg) { }
		public static void HideNativeAd() { }

		public static void SetStatus(AdType type, string identifier, bool ready)
		{
			if (OnStatusChanged != null)
				OnStatusChanged(type, identifier, ready);
		}

		public static void InterstitialShown()
		{
			interstitial_shown = true;
			Raise(OnInterstitialShown);
		}

		public static void InterstitialClosed()
		{
			Raise(OnInterstitialClosed);
			interstitial_shown = false;
		}

		public static void RewardedShown()
		{
			rewarded_shown = true;
			Raise(OnRewardedShown);
		}

		public static void RewardedCompleted()
		{
			Raise(OnRewardedCompleted);
		}

		public static void RewardedClosed()
		{
			Raise(OnRewardedClosed);
			rewarded_shown = false;
		}

		static void Raise(Action handlers)
		{
			if (handlers != null)
				handlers();
		}
	}
}
