using System;
using OBTAVEL;
using OBTAVEL.ADS;
using OBTAVEL.SceneManagement;
using UnityEngine;
using Xunit;

public class HouseAdTests
{
	// The promo service stand-in's one app.
	const string Store = "https://apps.example/promoted-app";

	static void Click(string name) => Host.ClickUI(GameObject.Find(name));

	// With only the house ad ("OBTAVELTarget") in the interstitial order, starts the player, plays a level and switches
	// to another: the interstitial of that switch is the house ad, once its view shows the install button.
	static void OpenHouseAd(Action test)
	{
		Host.Reset();
		AdsSettingsData data = AdsSettings.settings;
		var (providers, order) = (data.providers, data.Interstitial);
		try
		{
			data.providers = new[] { MediationInfo.CreateOBTAVELTargetLow() };
			data.Interstitial = new[] { 0 };
			Host.StartPlayer();
			SceneLoaderBase.SwitchToScene(Scenes.Level_Sorter.ToString());
			Host.StepSeconds(3f); // the ad loads
			ManagerGoogle.SetInterDelayDone();
			SceneLoaderBase.SwitchToScene(Scenes.Level_Porters.ToString());
			Assert.True(Host.StepUntil(() => GameObject.Find("InstallBtn") != null, 2f));
			test();
		}
		finally
		{
			(data.providers, data.Interstitial) = (providers, order);
		}
	}

	// Job 9: the house ad opens on a scene switch; its install button opens the app's store address, and its close
	// button, once the video has played, closes it and tells ManagerGoogle.
	[Fact]
	public void HouseAdOpensOnASceneSwitchOpensTheStoreAndCloses()
	{
		OpenHouseAd(() =>
		{
			Click("InstallBtn");
			Assert.Contains("Application.OpenURL: " + Store, Host.Log);

			int closed = 0;
			Action onClosed = () => closed++;
			ManagerGoogle.OnInterstitialClosed += onClosed;
			try
			{
				Host.StepSeconds(11f);
				Click("CloseBtn");
				Assert.True(Host.StepUntil(() => closed == 1, 0.5f));
			}
			finally
			{
				ManagerGoogle.OnInterstitialClosed -= onClosed;
			}
			Assert.Null(GameObject.Find("HomeVideo"));
			Assert.False(ManagerGoogle.IsDisplayedInterstitial());
		});
	}

	// Job 9's replay: the video plays again with the install button back at its hidden spot, the info panel
	// that a tap brings back stays 5 s, and the screen's own sleep setting returns 15 s after the replay ends.
	[Fact]
	public void ReplayPlaysAgainAndGivesBackTheSleepSetting()
	{
		OpenHouseAd(() =>
		{
			Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
			Host.StepSeconds(11f);
			Click("RestartBtn");
			Assert.True(Host.StepUntil(() => GameObject.Find("VideoContainer") != null, 0.5f));
			Host.StepSeconds(1f);
			Assert.Equal(Vector2.one, ((RectTransform)GameObject.Find("InstallBtn").transform).anchorMin);

			var panel = GameObject.Find("InstallPanel").GetComponent<CanvasGroup>();
			Click("Video blur");
			Host.StepSeconds(2f);
			Assert.Equal(0f, panel.alpha);
			Click("Video blur");
			Host.StepSeconds(3f);
			Assert.Equal(1f, panel.alpha);

			Host.StepSeconds(20f);
			Assert.Null(GameObject.Find("VideoContainer"));
			Assert.Equal(60, Screen.sleepTimeout); // the setting before the ad, from the sleepless-scene offer
			Click("CloseBtn"); // the shown ad's statics outlive Host.Reset
			Host.Step(3);
		});
	}
}
