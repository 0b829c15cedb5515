// Stands in for the legacy AppLovin SDK (the global AppLovin class): ads by zone, served by the ad stand-ins' host
// (network name "AppLovin", see Host.AdNoFill); its events go as "EVENT|zone" to the listener object named at setup.
using UnityEngine;

public static class AppLovin
{
	static string listener = "", banner_zone;

	static AdUnit Zone(string zone) => AdUnit.Of("AppLovin", zone);

	static void Send(string ev, string zone)
	{
		var target = GameObject.Find(listener);
		if (target) target.SendMessage("onAppLovinEventReceived", ev + "|" + zone);
	}

	static void Load(string zone) => Zone(zone).Load(() => Send("LOADED", zone), e => Send("LOADFAILED", zone));

	public static void SetUnityAdListener(string gameObjectName) => listener = gameObjectName;
	public static void SetSdkKey(string sdkKey) { }
	public static void InitializeSdk() { }
	public static void SetTestAdsEnabled(string enabled) { }
	public static void SetVerboseLoggingOn(string verbose) { }
	public static void SetHasUserConsent(string hasUserConsent) { }

	// One banner at a time, at the position set last.
	public static void SetAdPosition(float x, float y) { }
	public static void LoadAd(string zone) => Load(zone);
	public static void ShowAd(string zone) { HideAd(); Zone(banner_zone = zone).Banner(true); }
	public static void HideAd() { if (banner_zone != null) Zone(banner_zone).Banner(false); }

	public static void PreloadInterstitial(string zone) => Load(zone);
	public static bool HasPreloadedInterstitial(string zone) => Zone(zone).loaded;
	public static void ShowInterstitial() => ShowInterstitialForZoneId("");
	public static void ShowInterstitialForZoneId(string zone) => Zone(zone).Show(() => Send("DISPLAYED", zone), () => Send("HIDDEN", zone));

	// The reward is approved just before the close.
	public static void LoadRewardedInterstitial(string zone) => Load(zone);
	public static bool IsIncentInterstitialReady(string zone) => Zone(zone).loaded;
	public static void ShowRewardedInterstitialForZoneId(string zone) =>
		Zone(zone).Show(() => Send("DISPLAYED", zone), () => { Send("APPROVED", zone); Send("HIDDEN", zone); });
}
