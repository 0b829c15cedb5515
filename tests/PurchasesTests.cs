using OBTAVEL;
using OBTAVEL.IAP;
using OBTAVEL.SceneManagement;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PurchasesTests
{
	// Starts the player (a restart with keepPrefs), gives the store its price, and goes from the menu to the purchase
	// scene, whose dialogue opens there unless no ads is owned.
	static void OpenPurchaseScene(bool keepPrefs = false)
	{
		StartScenes.Start(keepPrefs);
		Host.StorePrices["no_ads"] = "$1.99";
		StartScenes.Fill(nameof(Scenes.PurchaseScene), PurchaseScenes.PurchaseScene);
		Assert.True(StartScenes.StepUntilScene("MainMenu", 2f));
		Switch(Scenes.PurchaseScene);
	}

	// Switches scene as the game does; the scene shown once the fade is over.
	static string Switch(Scenes scene)
	{
		SceneLoaderBase.SwitchToScene(scene.ToString());
		Host.StepSeconds(1.2f);
		return SceneManager.GetActiveScene().name;
	}

	// Job 10, unpaid: the dialogue shows the store's price of the product; its buy button asks the store, which answers
	// unpaid: the purchase fails behind a please-wait panel, ads stay on, and the purchase scene goes on to MapSkip.
	[Fact]
	public void UnpaidPurchaseFailsAdsStayOnAndTheSceneGoesOnToMapSkip()
	{
		OpenPurchaseScene();
		Assert.True(PurchaseScenes.Pannel.activeSelf);
		Assert.Equal("$1.99", PurchaseScenes.Price.text);

		int failed = 0;
		PurchaseCallback onFailed = product => failed++;
		BillingManagerBase.OnPurchaseFailed += onFailed;
		try
		{
			Host.ClickUI(PurchaseScenes.BuyButton);
			Host.Step();
			Assert.NotNull(GameObject.Find("WarningPanel"));
			Assert.True(StartScenes.StepUntilScene("MapSkip", 2f));
			Assert.Equal(1, failed);
		}
		finally
		{
			BillingManagerBase.OnPurchaseFailed -= onFailed;
		}
		Assert.Null(GameObject.Find("WarningPanel"));
		Assert.True(ManagerGoogle.IsAdmobEnabled());
		Assert.False(BillingManager.IsProductPurchased(Products.SKU_ADMOB));
	}

	// Job 10, paid: once the test's own call has the store take payments, a purchase turns ads off; after a restart the
	// product is still owned, ads stay off at the next start, and the dialogue no longer opens.
	[Fact]
	public void PaidPurchaseTurnsAdsOffAndIsRememberedAfterARestart()
	{
		try
		{
			OpenPurchaseScene();
			Host.StorePays = true;
			Host.ClickUI(PurchaseScenes.BuyButton);
			Assert.True(StartScenes.StepUntilScene("MapSkip", 2f));
			Assert.False(ManagerGoogle.IsAdmobEnabled());

			OpenPurchaseScene(keepPrefs: true);
			Assert.Equal("PurchaseScene", SceneManager.GetActiveScene().name);
			Assert.False(PurchaseScenes.Pannel.activeSelf);
			Assert.True(BillingManager.IsProductPurchased(Products.SKU_ADMOB));
			Assert.Equal(1, PlayerPrefs.GetInt("AdmobDisabled"));
		}
		finally
		{
			ManagerGoogle.SetAdsEnabled(true);
		}
	}

	// Job 11: leaving a listed level shows the rate-me scene once three levels have been played from the map, and not
	// after two; the scene asked for stays the target.
	[Fact]
	public void RateMeShowsAfterTheThirdLevelPlayedNotTheSecond()
	{
		StartScenes.Start();
		Assert.True(StartScenes.StepUntilScene("MainMenu", 2f));
		ManagerGoogle.ResetLastInterstitialTime(); // no interstitial is due in these switches
		Switch(Scenes.MapSkip);
		for (int played = 1; played <= 3; played++)
		{
			Assert.Equal("Level_Sorter", Switch(Scenes.Level_Sorter));
			Assert.Equal(played == 3 ? "RateMeScene" : "MapSkip", Switch(Scenes.MapSkip));
		}
		Assert.Equal("MapSkip", SceneLoaderBase.GetTargetSceneName());
	}

	// Job 12: eight taps on the hidden area within 8 s open the password window (seven, then a pause, do not count);
	// a wrong password leaves the QA panel closed.
	[Fact]
	public void EightTapsOpenThePasswordWindowAndAWrongPasswordIsRefused()
	{
		StartScenes.Start();
		Assert.True(StartScenes.StepUntilScene("MainMenu", 2f));
		GameObject area = PurchaseScenes.HiddenInformation();
		for (int i = 0; i < 7; i++)
			Host.ClickUI(area);
		Host.StepSeconds(8.5f);
		for (int i = 0; i < 7; i++)
			Host.ClickUI(area);
		Assert.Null(GameObject.Find("AccessWindow"));
		Host.ClickUI(area);
		Host.Step();
		Assert.NotNull(GameObject.Find("AccessWindow"));

		Host.ClickUI(GameObject.Find("InputField"));
		Host.TypeText("1234");
		Host.ClickUI(GameObject.Find("Enter"));
		Host.StepSeconds(1f);
		Assert.NotNull(GameObject.Find("AccessWindow"));
		Assert.Null(GameObject.Find("HiddenInfo"));
	}
}
