using System;
using OBTAVEL;
using OBTAVEL.ADS;
using OBTAVEL.SceneManagement;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The ad networks' state lives in the game's statics across the tests' player starts; each test leaves no ad
// loaded and ads on, as a new start finds them.
public class AdsTests : IDisposable
{
	public void Dispose()
	{
		ManagerGoogle.SetAdsEnabled(false);
		ManagerGoogle.SetAdsEnabled(true);
	}

	// The app's ad units (OBTAVELSettingsData): AdMob High's, then AdMob Low's.
	const string HighBanner = "high-banner", HighInterstitial = "high-interstitial", LowInterstitial = "interstitial";

	static bool OnScreen(string ad) => Host.AdsOnScreen.Contains(ad);

	// Switches scene as the game does, behind the fade; true if an interstitial was on screen at some frame of it.
	static bool SwitchTo(Scenes scene)
	{
		SceneLoaderBase.SwitchToScene(scene.ToString());
		bool seen = false;
		Host.StepUntil(() => (seen |= OnScreen(HighInterstitial)) && false, 2f);
		Assert.Equal(scene.ToString(), SceneManager.GetActiveScene().name);
		return seen;
	}

	// Job 8: from the start, the banner shows on a level and not on the menu; a switch between levels shows an
	// interstitial, but not twice within its interval; a rewarded video gives its reward; ads off takes them away.
	[Fact]
	public void AdsFollowScenesIntervalRewardAndAdsOff()
	{
		Host.Reset();
		Host.StartPlayer();
		SwitchTo(Scenes.Level_Sorter);
		Assert.True(Host.StepUntil(() => OnScreen(HighBanner), 5f));
		SwitchTo(Scenes.MainMenu);
		Assert.False(OnScreen(HighBanner));

		bool rewarded = false, failed = false;
		Assert.True(ManagerGoogle.TryShowRewardedVideoAd(() => rewarded = true, () => failed = true));
		Host.StepSeconds(0.5f);
		Assert.True(rewarded && !failed);

		SwitchTo(Scenes.Level_Sorter);
		Host.StepSeconds(60f);
		Assert.True(SwitchTo(Scenes.Level_Porters));
		Assert.False(SwitchTo(Scenes.Level_Sorter));
		Assert.True(OnScreen(HighBanner));

		ManagerGoogle.SetAdsEnabled(false);
		Assert.False(OnScreen(HighBanner));
		Host.StepSeconds(60f);
		Assert.False(SwitchTo(Scenes.Level_Porters));
		Assert.False(OnScreen(HighBanner));
	}

	// Job 8: a level that the map's timer opens, a switch with no fade, shows its banner too.
	[Fact]
	public void LevelOpenedByTheMapsTimerShowsItsBanner()
	{
		StartScenes.PlayTo("MapSkip", 5, () => MapScenes.MapSkip());
		Assert.False(OnScreen(HighBanner));
		Assert.True(Host.StepUntil(() => StartScenes.Scene != "MapSkip", 11f));
		Assert.True(Host.StepUntil(() => OnScreen(HighBanner), 1f));
	}

	// Job 8's waterfall: a network that fails falls through to the next in the order, and is tried again after
	// its slot's delay (20 s for interstitials), not before.
	[Fact]
	public void FailingNetworkFallsThroughAndIsRetriedAfterItsDelay()
	{
		Host.Reset();
		Host.AdNoFill.Add(HighInterstitial);
		Host.StartPlayer();
		Assert.True(Host.StepUntil(ManagerGoogle.IsInterstitialReady, 3f));
		Host.AdNoFill.Clear();
		Host.Step();

		Assert.True(ManagerGoogle.ShowInterstitial(false, true));
		Assert.True(Host.StepUntil(() => OnScreen(LowInterstitial), 0.1f));
		Host.StepSeconds(10f);
		Assert.True(ManagerGoogle.ShowInterstitial(false, true));
		Assert.True(Host.StepUntil(() => OnScreen(LowInterstitial), 0.1f));
		Host.StepSeconds(15f);
		Assert.True(ManagerGoogle.ShowInterstitial(false, true));
		Assert.True(Host.StepUntil(() => OnScreen(HighInterstitial), 0.1f));
		Host.StepSeconds(0.5f); // the ad closes
	}

	// Job 8: networks set up with an interstitial zone only (AppLovin, InMobi) refuse the banner and the rewarded
	// video without an error; the first in the order serves its interstitial.
	[Fact]
	public void NetworksWithAnInterstitialZoneOnlyServeInterstitialsOnly()
	{
		Host.Reset();
		AdsSettingsData data = AdsSettings.settings;
		var (providers, banner, interstitial, rewarded) = (data.providers, data.Banner, data.Interstitial, data.Rewarded);
		try
		{
			data.providers = new[] {
				new MediationInfo("AppLovin", "", "{\"SDK_KEY\":\"applovin-key\",\"inter_zoneID\":\"applovin-inter\"}"),
				new MediationInfo("InMobi", "", "{\"AccountID\":\"inmobi-account\",\"inter_PlacementID\":\"1234\"}") };
			data.Banner = data.Interstitial = data.Rewarded = new[] { 0, 1 };
			Host.StartPlayer();
			Host.StepSeconds(4f); // the networks start and load
			Assert.True(ManagerGoogle.ShowInterstitial(false, true));
			Assert.True(Host.StepUntil(() => OnScreen("applovin-inter"), 0.1f));
			Host.StepSeconds(0.5f); // the ad closes
			Assert.DoesNotContain(Host.Log, line => line.StartsWith("Error: @ Ads @"));
		}
		finally
		{
			(data.providers, data.Banner, data.Interstitial, data.Rewarded) = (providers, banner, interstitial, rewarded);
		}
	}
}
