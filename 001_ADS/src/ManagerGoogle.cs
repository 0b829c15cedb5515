/*
 * Static front door for the ad system: it forwards events and calls to AdsInterop, keeps the
 * enabled flag in PlayerPrefs, and adds pacing and callback handling on top. The static
 * constructor loads the flag and hooks AdsInterop's closed, completed and enabled events, and
 * StaticAwake then schedules Init, which waits for AdsInterop.manager before initialising. Banner
 * calls go to the two lifecycle objects that register themselves in native_banner_lifecycle and
 * small_banner_lifecycle. Interstitial and rewarded shows are paced by Time.time stamps, and
 * rewarded callbacks wait in two shared fields until a completed, closed or interstitial-closed
 * event pays them out and clears them.
 */
using System;
using OBTAVEL;
using OBTAVEL.ADS.Core;
using OBTAVEL.ADS;
using OBTAVEL.SceneManagement;
using UnityEngine;

public static class ManagerGoogle
{
	/// <summary>
	/// Each accessor subscribes the handler straight to the matching AdsInterop event, so removing
	/// it here removes it there.
	/// </summary>
	public static event Action<bool> OnAdsEnabled 			{ add { AdsInterop.OnAdsEnabled 		+= value; } remove { AdsInterop.OnAdsEnabled 			-= value; } }
	public static event Action       OnInterstitialShown 	{ add { AdsInterop.OnInterstitialShown 	+= value; } remove { AdsInterop.OnInterstitialShown 	-= value; } }
	public static event Action       OnInterstitialClosed 	{ add { AdsInterop.OnInterstitialClosed += value; } remove { AdsInterop.OnInterstitialClosed 	-= value; } }
	public static event Action	       OnRewardedShown		{ add { AdsInterop.OnRewardedShown 		+= value; } remove { AdsInterop.OnRewardedShown 		-= value; } }
	public static event Action	       OnRewardedClosed     { add { AdsInterop.OnRewardedClosed 	+= value; } remove { AdsInterop.OnRewardedClosed 		-= value; } }
	public static event Action 	       OnRewardedComplete   { add { AdsInterop.OnRewardedCompleted += value; } remove { AdsInterop.OnRewardedCompleted 	-= value; } }

	/// <summary>
	/// Callbacks for the rewarded show in progress; several callers can add to them while one video
	/// is displayed, and each payout clears both.
	/// </summary>
	private static SafeEvent<Action> on_rewarded_successful;
	private static SafeEvent<Action> on_rewarded_fail;

	/// <summary>
	/// Time.time of the last restart of each delay; they start at 0, so with a 30 second
	/// interstitial delay no interstitial passes the check in the first 30 seconds of play.
	/// </summary>
	private static float last_interstitial_time;
	private static float last_rewarded_time;
	private static float interstitial_time { get { return OBTAVELSettings.settings.ads_interstitial_delay; } }
	private static float rewarded_time { get { return OBTAVELSettings.settings.ads_rewarded_vidoe_delay; } }
	/// <summary>
	/// PlayerPrefs key holding 0 while ads are enabled and 1 once they are disabled; a missing key
	/// reads as 0, so ads default to on.
	/// </summary>
	const  string purchased_data_pref = "AdmobDisabled";

	public static NativeBannerAdLifecycle native_banner_lifecycle { get; internal set; }
	public static SmallBannerAdLifecycle small_banner_lifecycle { get; internal set; }

	static ManagerGoogle()
	{
		// The stored flag is read only in the editor or on mobile; elsewhere
		// AdsInterop.ads_enabled keeps the value it already has.
		if (Application.isEditor || Application.isMobilePlatform)
			AdsInterop.ads_enabled = PlayerPrefs.GetInt(purchased_data_pref, 0) == 0;

		// Hooked here because a static constructor runs once; these handlers restart the delays
		// and pay out rewarded callbacks.
		AdsInterop.OnInterstitialClosed += InterstitialClosed;
		AdsInterop.OnRewardedClosed 	+= RewardedClosed;
		AdsInterop.OnRewardedCompleted  += RewardedComplete;
		AdsInterop.OnAdsEnabled 		+= OnAdsEnalbedChanged;

		AdEventsListener.StaticAwake();
	}

	[AwakeStatic(false)]
	public static  void StaticAwake()
	{
		AwakeStatic.Done(typeof(ManagerGoogle));

		// Initialisation is deferred by half a second, and Init then keeps retrying until
		// AdsInterop.manager exists.
		DelayedCallHandler.DelayedCall(Init, 0.5f, true);
	}

	private static void Init()
	{
		if (AdsInterop.manager == null)
		{
			// Without a manager the call reschedules itself one second later, so initialisation
			// waits as long as needed without blocking.
			DelayedCallHandler.DelayedCall(Init, 1, true);
			return;
		}

		LogMessage("Initializing");

		// The flag loaded from PlayerPrefs is passed on, so a player who disabled ads starts with
		// them off.
		AdsInterop.InitialiseAds(IsAdmobEnabled());
	}

	internal static void LogMessage(string message)
	{
		if (OBTAVELSettings.settings.manager_google_debug)
			Debug.Log("ManagerGoogle Ads\t" + message);
	}

	public static void SetAdsEnabled(bool param)
	{
		// The local flag and PlayerPrefs are not written here but in OnAdsEnalbedChanged, which
		// runs when AdsInterop raises OnAdsEnabled.
		AdsInterop.EnableAds(param);
	}

	private static void OnAdsEnalbedChanged(bool param)
	{
		LogMessage("Ads enable changed to " + param);

		AdsInterop.ads_enabled = param;

		// Stored inverted to match the read in the static constructor, and the save itself is
		// deferred to NextFrameCall.
		PlayerPrefs.SetInt(purchased_data_pref, param ? 0 : 1);
		NextFrameCall.SavePrefs();
	}

	public static bool GetBannerVisible()
	{
		return small_banner_lifecycle != null && small_banner_lifecycle.IsVisible();
	}

	public static bool IsAdmobEnabled()
	{
		return AdsInterop.ads_enabled;
	}


	[Obsolete("Use SetAdsEnabled instead.")]
	public static void DisableAdmob()
	{
		SetAdsEnabled(false);
	}
	[Obsolete("Use SetAdsEnabled instead.")]
	public static void EnableAdmob()
	{
		SetAdsEnabled(true);
	}

	public static void SetConsent(bool consent)
	{
		LogMessage("Consent changed to " + consent);
		AdsInterop.SetConsent(consent);
	}

	[Obsolete("Now this setting allowed in OBTAVEL Settings Windows - ADS")]
	public static void SetInterstitialInterval(float val)
	{
		OBTAVELSettings.settings.ads_interstitial_delay = val;
	}

	[Obsolete("Now this setting allowed in OBTAVEL Settings Windows - ADS")]
	private static void UpdateRewardedTime(float val)
	{
		OBTAVELSettings.settings.ads_rewarded_vidoe_delay = val;
	}

	private static bool GetSrcReady(AdType src)
	{
		// Before AdsInterop.manager exists, readiness comes from the status events cached by
		// AdEventsListener; after that the manager is asked directly.
		if (AdsInterop.manager == null)
			return AdEventsListener.GetSrcReady(src);
		
		return AdsInterop.manager.IsAdLoaded(src);
	}


	public static Vector2 GetBannerSizeInPX()
	{
		// Zero unless the small banner is on screen and ads are enabled; in the editor the size is
		// scaled to the current screen instead of the device pixel conversion.
		if (GetBannerVisible() && IsAdmobEnabled())
		{
			if (Application.isEditor)
				return AdUtils.GetAdSizeForCurrentScreen(small_banner_lifecycle.GetSize());

			return AdSize.ConvertToPixels(small_banner_lifecycle.GetSize());
		}
		
		return Vector2.zero;
	}

	public static AdSize GetAdSize()
	{
		// Without a registered lifecycle this falls back to a 320x50 banner at bottom centre, the
		// same defaults the small banner lifecycle starts with.
		if (small_banner_lifecycle == null)
			return AdSize.Standard_banner_320x50;

		return small_banner_lifecycle.GetSize();
	}
	
	public static AdPosition GetAdPos()
	{
		if (small_banner_lifecycle == null)
			return AdPosition.BOTTOM_CENTER;

		return small_banner_lifecycle.GetPosition();
	}
	
	public static bool IsBannerReady()
	{
		return GetSrcReady(AdType.Banner);
	}

	public static void HideSmallBanner(bool not_used_arg = true)
	{
		if (small_banner_lifecycle == null)
		{
			LogMessage("Small Banner Lifecycle not found");
			return;
		}
			
		LogMessage("Hide banner");
		small_banner_lifecycle.Hide();
	}

	public static void ShowSmallBanner(bool not_used_arg = false, AdPosition ad_pos = AdPosition.Auto)
	{
		if (small_banner_lifecycle == null)
		{
			LogMessage("Small Banner Lifecycle not found");
			return;
		}
		
		LogMessage("Show banner");
		// A default AdSize keeps the current size in Refresh, and AdPosition.Auto keeps the
		// position, so a call with default arguments only shows the banner.
		small_banner_lifecycle.Refresh(ad_pos, new AdSize());
		small_banner_lifecycle.Show();
	}

	public static void RefreshSmallBannerForCurrentScene()
	{
		if (small_banner_lifecycle == null)
		{
			LogMessage("Small Banner Lifecycle not found");
			return;
		}
		
		LogMessage("Refresh banner for current scene");
		small_banner_lifecycle.RefreshForCurrentScene();
	}

	public static void RefreshSmallBanner(AdPosition ad_pos, AdSize ad_size = new AdSize())
	{
		if (small_banner_lifecycle == null)
		{
			LogMessage("Small Banner Lifecycle not found");
			return;
		}
		
		small_banner_lifecycle.Refresh(ad_pos, ad_size);
	}

	public static AdSize GetNativeSize()
	{
		// Same 320x50 fallback as the small banner, although the native lifecycle itself starts at
		// 320x80.
		if (native_banner_lifecycle == null)
			return AdSize.Standard_banner_320x50;

		return native_banner_lifecycle.GetSize();
	}
	public static AdPosition GetNativePos()
	{
		if (native_banner_lifecycle == null)
			return AdPosition.BOTTOM_CENTER;

		return native_banner_lifecycle.GetPosition();
	}
	
	public static bool IsNativeReady()
	{
		return GetSrcReady(AdType.Native);
	}

	public static void HideNativeBanner(bool save_state = true)
	{
		if (native_banner_lifecycle == null)
		{
			LogMessage("Native Banner Lifecycle not found");
			return;
		}
		
		LogMessage("Hide native");
		native_banner_lifecycle.Hide();
	}

	public static void ShowNativeBanner(bool not_used_arg = false)
	{
		if (native_banner_lifecycle == null)
		{
			LogMessage("Native Banner Lifecycle not found");
			return;
		}
		
		LogMessage("Show native");
		native_banner_lifecycle.Show();
	}

	public static void RefreshNativeBannerForCurrentScene()
	{
		if (native_banner_lifecycle == null)
		{
			LogMessage("Native Banner Lifecycle not found");
			return;
		}
		
		LogMessage("Refresh native banner for current scene");
		native_banner_lifecycle.RefreshForCurrentScene();
	}

	public static void RefreshNativeBanner(AdPosition ad_pos, AdSize ad_size)
	{
		if (native_banner_lifecycle == null)
		{
			LogMessage("Native Banner Lifecycle not found");
			return;
		}
		
		native_banner_lifecycle.Refresh(ad_pos, ad_size);
	}
	
	public static bool IsInterstitialReady()
	{
		return GetSrcReady(AdType.Interstitial);
	}

	public static bool IsInterDelayPassed()
	{
		// Example: delay 30 and last stamp 100 give 25 at Time.time 125, which fails, while at 130
		// the check passes.
		return Time.time - last_interstitial_time >= interstitial_time;
	}

	public static void ResetLastInterstitialTime()
	{
		last_interstitial_time = Time.time;
		LogMessage("Set delay for next show Interstitial");
	}

	public static void SetInterDelayDone()
	{
		// A stamp of minus the delay makes the difference Time.time plus the delay, never below
		// the delay for non-negative time; with delay 30 at Time.time 5 it gives 35.
		last_interstitial_time = -interstitial_time;
		LogMessage("Clear delay for next show Interstitial");
	}

	public static void ShowInterstitial()
	{
		ShowInterstitial(false, false);
	}

	/// <summary>
	/// Returns true when an interstitial is already on screen or AdsInterop reports it shown; it
	/// returns false when ads are disabled, the delay has not passed or nothing fills.
	/// </summary>
	public static bool ShowInterstitial(bool not_used_arg, bool force_show = false)
	{
		if (IsAdmobEnabled())
		{
			if (IsDisplayedInterstitial())
			{
				Debug.LogError("Interstitial ad already displayed");
				return true;
			}
			
			if (force_show || IsInterDelayPassed())
			{
				LogMessage("Try Show interstitial");
				
				if (AdsInterop.ShowInterstitialAd())
					return true;
				
				LogMessage("Interstitial No Fill");
			}
			else
			{
				LogMessage("It not time to show interstitial, now=" + Time.time + " last=" + last_interstitial_time);
			}
		}

		// Every path that shows nothing queues AdsInterop.InterstitialClosed for the next frame,
		// so the attempt still ends with the same close call a shown ad gets.
		NextFrameCall.Add(AdsInterop.InterstitialClosed);
		return false;
	}

	[Obsolete("Renamed to ShowInterstitial")]
	public static void ShowFullscreenBanner(bool not_used_arg = false, bool force_show = false)
	{
		ShowInterstitial(not_used_arg, force_show);
	}

	public static bool IsDisplayedInterstitial()
	{
		return AdsInterop.interstitial_shown;
	}

	private static void InterstitialClosed()
	{
		LogMessage("InterstitialClosed");

		// The delay restarts only while AdsInterop still reports an interstitial as shown, so a
		// close queued after a failed attempt leaves the timer alone when that flag is false.
		if (AdsInterop.interstitial_shown)
			ResetLastInterstitialTime();
	}

	public static bool IsRewardedReady()
	{
		return GetSrcReady(AdType.Rewarded);
	}

	public static bool IsRewardedDelayPassed()
	{
		return Time.time - last_rewarded_time >= rewarded_time;
	}

	public static void ResetLastRewardedTime()
	{
		last_rewarded_time = Time.time;
		LogMessage("Set delay for next show Rewarded");
	}

	public static void SetRewardedDelayDone()
	{
		last_rewarded_time = -rewarded_time;
		LogMessage("Clear delay for next show Rewarded");
	}

	public static void ShowRewardedVideoAd(bool not_used_arg = false, bool ignore_delay = false) 
	{
		// Unlike the interstitial path, there is no IsAdmobEnabled check here, and ignore_delay
		// skips the pacing check.
		if (IsDisplayedRewardedVideo())
		{
			Debug.LogError("Rewarded video ad already displayed");
			return;
		}
		
		if (ignore_delay || IsRewardedDelayPassed())
		{
			LogMessage("Try Show Rewarded");
			if (AdsInterop.ShowRewarded())
				return;
		}

		// Reached both on no fill and when the delay has not passed; the queued RewardedClosed
		// runs the same close path as a finished video.
		LogMessage("Rewarded No Fill");
		NextFrameCall.Add(AdsInterop.RewardedClosed);
	}

	public static bool TryShowRewardedVideoAd(Action successful, Action fail, bool not_used_arg = false, bool ignore_delay = false) 
	{
		// Callbacks are stored only when a video is already playing or starts now; on a false
		// return they are dropped, so the caller must act on that value.
		if (IsDisplayedRewardedVideo())
		{
			LogMessage("Rewarded video ad already displayed, subscribed to current shown.");
			
			// Joins the show already running, so these callbacks fire together with those of the
			// first caller.
			on_rewarded_successful += successful;
			on_rewarded_fail += fail;
			return true;
		}
		
		if (ignore_delay || IsRewardedDelayPassed())
		{
			LogMessage("Try Show Rewarded");

			if (AdsInterop.ShowRewarded())
			{
				on_rewarded_successful += successful;
				on_rewarded_fail += fail;
				return true;
			}
		}

		LogMessage("Rewarded No Fill");
		NextFrameCall.Add(AdsInterop.RewardedClosed);
		return false;
	}

	public static bool IsDisplayedRewardedVideo()
	{
		return AdsInterop.rewarded_shown;
	}

	/// <summary>
	/// Tries in this order: join a running rewarded video, join a running interstitial, start a
	/// rewarded video without checking its delay, then fall back to an interstitial if ads are
	/// enabled. Only when all of these fail is fail called directly, inside this call.
	/// </summary>
	public static bool ShowRewardedElseInterAd(Action successful, Action fail)
	{
		if (IsDisplayedRewardedVideo())
		{
			LogMessage("Rewarded video ad already displayed, subscribed to current shown.");

			on_rewarded_successful += successful;
			on_rewarded_fail += fail;
			return true;
		}

		if (IsDisplayedInterstitial())
		{
			LogMessage("Interstitial ad already displayed, subscribed to current shown.");
			
			on_rewarded_successful += successful;
			on_rewarded_fail += fail;
			// With an interstitial, success or failure is decided when it closes, in
			// CallRewardOnInterstitialClosed.
			OnInterstitialClosed += CallRewardOnInterstitialClosed;
			
			return true;
		}
		
		LogMessage("Try Show Rewarded");

		if (AdsInterop.ShowRewarded())
		{
			on_rewarded_successful += successful;
			on_rewarded_fail += fail;

			return true;
		}

		if (IsAdmobEnabled())
		{
			LogMessage("Rewarded No Fill & Try Show interstitial");
			if (AdsInterop.ShowInterstitialAd())
			{
				on_rewarded_successful += successful;
				on_rewarded_fail += fail;
				OnInterstitialClosed += CallRewardOnInterstitialClosed;

				return true;
			}
		}

		LogMessage("Rewarded & interstitial No Fill");

		NextFrameCall.Add(AdsInterop.RewardedClosed);
		NextFrameCall.Add(AdsInterop.InterstitialClosed);

		if (fail != null)
			fail();

		return false;
	}

	private static void RewardedComplete()
	{
		LogMessage("RewardedVideoComplete");

		// Success runs at most once, and on_rewarded_fail is cleared too, so a close that follows
		// a completed video reports no failure.
		if (on_rewarded_successful != null)
		{
			on_rewarded_successful.Invoke();
			on_rewarded_successful = null;
		}

		on_rewarded_fail = null;
	}

	private static void RewardedClosed()
	{
		LogMessage("RewardedVideoClosed");

		if (AdsInterop.rewarded_shown)
		{
			// A closed rewarded video also restarts the interstitial delay, so no interstitial
			// follows straight after it.
			ResetLastInterstitialTime();
			ResetLastRewardedTime();
		}
			
		// Failure is reported a frame later, so if RewardedComplete runs first it has already
		// cleared on_rewarded_fail and a completed video never also fails.
		NextFrameCall.Add(RewardedFailDelayed);
	}

	private static void RewardedFailDelayed()
	{
		if (on_rewarded_fail != null)
		{
			on_rewarded_fail.Invoke();
			on_rewarded_fail = null;
		}

		on_rewarded_successful = null;
	}

	private static void CallRewardOnInterstitialClosed()
	{
		// Removed first so each subscription pays out only once.
		OnInterstitialClosed -= CallRewardOnInterstitialClosed;

		// Success is chosen if AdsInterop still reports the interstitial as shown when its closed
		// event arrives, and failure otherwise; both fields are then cleared.
		if (IsDisplayedInterstitial())
		{
			LogMessage("Rewarded succses after closed interstitial");

			if (on_rewarded_successful != null)
				on_rewarded_successful.Invoke();
		}
		else
		{
			LogMessage("Rewarded fail after closed interstitial");

			if (on_rewarded_fail != null)
				on_rewarded_fail.Invoke();
		}

		on_rewarded_successful = null;
		on_rewarded_fail = null;
	}
}
