using System;
using System.Linq;
using OBTAVEL.Audio;
using UnityEngine;
using Xunit;

public class WarehouseTests
{
	// Job 15: the truck arrives, the list shows a random set of goods by age, then the rows follow.
	// Both seeds draw one good twice: it is drawn again, so the list keeps its length and its lines.
	[Theory]
	[InlineData(2, 22, 2, 3, 60)]
	[InlineData(5, 2, 3, 5, 30)]
	public void IntroListsGoodsByAgeAndGoesOnToTheRows(int age, int seed, int fewest, int most, int secondsEach)
	{
		Warehouse.Start(age, seed);
		var intro = IN_MainScript.Inst;
		Host.StepSeconds(8);
		Assert.False(intro.animList.GetBool("isListBig"));
		Host.StepSeconds(1.5f);
		Assert.True(intro.animList.GetBool("isListBig"));

		var list = MainGameSetting.Inst.globalList;
		Assert.InRange(list.Count, fewest, most);
		Assert.Equal(list.Count, list.Distinct().Count());
		Assert.Equal(list.Count * secondsEach, MainGameSetting.Inst.timeTimer);
		for (int i = 0; i < 5; i++)
			Assert.Equal(i < list.Count, intro.objLinesOfGoods[i].activeSelf);
		Assert.All(intro.sprImageOfGoodInLine.Take(list.Count), line => Assert.NotNull(line.sprite));
		for (int row = 0; row < 8; row++)
			Assert.Equal(list.Any(key => key[0] - '0' == row) ? 0 : 1, MainDynamicSetting.Inst.openButtons[row]);

		Assert.True(StartScenes.StepUntilScene(Warehouse.Rows, 8));
	}

	// Job 16: the speed buttons speed the rows up; a row without listed goods is refused; a listed row is
	// driven to and the loader follows, that row now used.
	[Theory]
	[InlineData(2, 1f, 2f)]
	[InlineData(5, 3f, 6f)]
	public void RowsTakeASpeedRefuseARowWithoutGoodsAndGoOnWithAListedRow(int age, float speed, float faster)
	{
		var rows = ToRows(age, 12);
		var strip = rows.objRowsPart1.transform;
		Assert.Equal(speed, Speed(strip), 1);
		Host.ClickUI(GameObject.Find("BSpeedPlus"));
		Assert.Equal(faster, Speed(strip), 1);

		int empty = MainDynamicSetting.Inst.openButtons.IndexOf(1), listed = MainDynamicSetting.Inst.openButtons.IndexOf(0);
		Host.PointerDown(Warehouse.RowButton(empty));
		Host.Step();
		Assert.True(rows.sprStrokes[empty].enabled);
		Assert.Equal(new Color32(255, 45, 45, 255), (Color32)rows.sprStrokes[empty].color);
		Host.PointerUp();
		Host.Step();
		Assert.Contains(new[] { "p-14", "p-16", "p-17", "p-18", "p-19" }, AudioControllerBase.IsSoundPlaying);
		Host.StepSeconds(5);
		Assert.Equal(Warehouse.Rows, StartScenes.Scene);

		Host.Tap(Warehouse.RowButton(listed));
		Assert.True(StartScenes.StepUntilScene(Warehouse.Loader, 20));
		Assert.Equal(listed, MainDynamicSetting.Inst.chooseRow);
		Assert.Equal(1, MainDynamicSetting.Inst.openButtons[listed]);
	}

	// Job 17, age 2: a tap on a listed good brings it down and ticks it, the hint hand shows the truck button,
	// and its tap delivers the good; with the row's goods delivered the rows follow for the rest of the list.
	[Fact]
	public void AtAge2TappingTheListedGoodsAndTheTruckTicksThemAndGoesOn()
	{
		var loader = ToLoader(2, 12); // row 0 holds two of the three goods, a bottom and a top one
		var truck = loader.objButtonTruck.GetComponent<Collider2D>();
		Assert.Equal(2, Warehouse.ListedOnRow().Count);
		foreach (int i in Warehouse.ListedOnRow())
		{
			Host.Tap(Warehouse.Good(Warehouse.Slot(i)));
			Assert.True(Host.StepUntil(() => truck.enabled, 15));
			Assert.True(Warehouse.Ticked(i));
			Assert.Equal((Vector2)truck.transform.position, (Vector2)GameObject.Find("FingerPrefab(Clone)").transform.position);
			Host.Tap(truck.transform.position);
			Assert.Null(GameObject.Find("FingerPrefab(Clone)"));
			Assert.True(Host.StepUntil(() => loader.objGoodsButton[0].GetComponent<Collider2D>().enabled, 20));
		}
		Assert.True(StartScenes.StepUntilScene(Warehouse.Rows, 10));
	}

	// Job 17, age 5: the arrows drive the loader under a listed good, Up raises the platform to its shelf (the
	// catch button lights), Catch takes it; raised and driven left, it goes onto the truck.
	[Fact]
	public void AtAge5TheArrowsAndCatchCarryTheListedGoodsToTheTruck()
	{
		var loader = ToLoader(5, 3); // row 1 holds a bottom good and a top one; row 5 the third
		var transporter = loader.objTransporter.transform;
		Assert.Equal(2, Warehouse.ListedOnRow().Count);
		foreach (int i in Warehouse.ListedOnRow())
		{
			int slot = Warehouse.Slot(i);
			float x = Warehouse.Good(slot).x;
			Hold(transporter.position.x < x ? "Right" : "Left", () => Mathf.Abs(transporter.position.x - x) < 0.1f);
			for (int shelf = slot < 8 ? 2 : 1; shelf > 0; shelf--)
				Press("Up", 2.1f);
			Assert.True(loader.objAnimRedButton.activeSelf);
			Press("Catch", 0);
			Assert.True(Host.StepUntil(() => loader.isPHASE_2, 10));
			Assert.True(Warehouse.Ticked(i));
			Press("Up", 2.1f);
			Hold("Left", () => transporter.position.x <= -9);
			Assert.True(Host.StepUntil(() => !loader.isPHASE_2, 15));
		}
		Assert.True(StartScenes.StepUntilScene(Warehouse.Rows, 10));
	}

	// Jobs 16 and 17: the time bar drains each second; empty, it ends the round and a new list begins.
	[Theory]
	[InlineData(Warehouse.Rows)]
	[InlineData(Warehouse.Loader)]
	public void WhenTheTimeBarRunsOutANewRoundBegins(string scene)
	{
		var bar = scene == Warehouse.Rows ? ToRows(5, 1).imgTimer : ToLoader(5, 1).imgTimer;
		float left = bar.fillAmount / MainGameSetting.Inst.indexTime;
		Assert.InRange(left, 60, 90);
		Host.StepSeconds(left - 2);
		Assert.Equal(scene, StartScenes.Scene);
		Assert.InRange(bar.fillAmount, 0.01f, 0.04f);
		Assert.True(StartScenes.StepUntilScene(Warehouse.Intro, 4));
	}

	// Job 17, age 5: Up takes the platform to the bottom shelf under the loader, then to the top one, where
	// it stays; Catch takes the good where the platform is.
	[Fact]
	public void UpRaisesThePlatformShelfByShelfAndCatchTakesTheGoodThere()
	{
		var loader = ToLoader(5, 1);
		var platform = loader.objPlatforma.transform;
		Press("Up", 2.1f);
		Assert.Equal(Warehouse.Good(13).y - 1.1f, platform.localPosition.y, 2);
		Press("Up", 2.1f);
		Press("Up", 2.1f);
		Assert.Equal(Warehouse.Good(5).y - 1.1f, platform.localPosition.y, 2);
		Press("Catch", 0.1f);
		Assert.False(loader.objGoodsButton[5].activeSelf);
		Assert.True(loader.objGoodsButton[13].activeSelf);
	}

	// Job 17, age 2: after a truck trip the camera follows the loader again; a good not on the list goes
	// back to its shelf unticked, and the truck button stays off.
	[Fact]
	public void AfterATruckTripTheCameraFollowsAndAWrongGoodGoesBack()
	{
		var loader = ToLoader(2, 9); // row 3 holds both goods, slots 0 and 4
		var truck = loader.objButtonTruck.GetComponent<Collider2D>();
		Host.Tap(Warehouse.Good(0));
		Assert.True(Host.StepUntil(() => truck.enabled, 15));
		Host.Tap(truck.transform.position);
		Assert.True(Host.StepUntil(() => loader.objGoodsButton[0].GetComponent<Collider2D>().enabled, 20));

		Host.Tap(Warehouse.Good(7));
		Host.StepSeconds(2.5f);
		Assert.InRange(loader.objCamera.transform.position.x, 4.9f, 5f);
		Assert.True(Host.StepUntil(() => loader.objGoodsButton[7].activeSelf, 15));
		Assert.False(Warehouse.Ticked(1));
		Assert.False(truck.enabled);
	}

	// Job 18: with all goods delivered, the finish list shows them, the truck leaves and the coins for the
	// time left are counted up, once, after the panel has scaled in.
	[Fact]
	public void TheFinishListShowsTheGoodsAndCountsTheCoinsForTheTimeLeft()
	{
		var loader = ToLoader(2, 9); // row 3 holds both goods
		var truck = loader.objButtonTruck.GetComponent<Collider2D>();
		foreach (int i in Warehouse.ListedOnRow())
		{
			Host.Tap(Warehouse.Good(Warehouse.Slot(i)));
			Assert.True(Host.StepUntil(() => truck.enabled, 15));
			Host.Tap(truck.transform.position);
			Assert.True(Host.StepUntil(() => loader.objGoodsButton[0].GetComponent<Collider2D>().enabled, 20));
		}
		Assert.True(StartScenes.StepUntilScene(Warehouse.Finish, 10));
		Host.Step();
		var fin = FIN_MainScript.Inst;
		Assert.Equal(new[] { true, true, false }, fin.objLinesOfGoods.Take(3).Select(line => line.activeSelf));
		Assert.All(fin.sprImageOfGoodInLine.Take(2), line => Assert.NotNull(line.sprite));
		var coins = LevelStatisticsPanelSpec.Instance.textScore;
		Host.StepSeconds(10);
		Assert.False(coins.gameObject.activeInHierarchy);
		Assert.True(Host.StepUntil(() => coins.gameObject.activeInHierarchy, 8));
		Host.StepSeconds(0.15f);
		ScorePanelScene.CountsUp(coins, 8f, "50");
	}

	// Job 18: the time left scores 50 above 0.7, 25 from 0.3 to 0.7, 10 below 0.3.
	[Theory]
	[InlineData(7, "25")]
	[InlineData(3, "25")]
	[InlineData(2, "10")]
	public void TheFinishScoresTheBoundariesOfTheTimeLeft(int secondsLeft, string coins)
	{
		Warehouse.Start(2, 0, Warehouse.Finish);
		var round = new GameObject("MainGameSetting").AddComponent<MainGameSetting>();
		round.globalList.Add("3-4 ");
		(round.indexTime, round.timeTimer) = (0.1f, secondsLeft);
		Host.StepSeconds(18);
		Assert.Equal(coins, LevelStatisticsPanelSpec.Instance.textScore.text);
	}

	static RowsMainScript ToRows(int age, int seed)
	{
		Warehouse.Start(age, seed);
		Assert.True(StartScenes.StepUntilScene(Warehouse.Rows, 20));
		Host.Step();
		Assert.True(Host.StepUntil(() => RowsMainScript.Inst.collButtonPanel[0].enabled, 10));
		return RowsMainScript.Inst;
	}

	// The first row with listed goods; the loader drives in.
	static LoaderMainScript ToLoader(int age, int seed)
	{
		ToRows(age, seed);
		Host.Tap(Warehouse.RowButton(MainDynamicSetting.Inst.openButtons.IndexOf(0)));
		Assert.True(StartScenes.StepUntilScene(Warehouse.Loader, 30));
		Host.StepSeconds(2);
		return LoaderMainScript.Inst;
	}

	// How far the row strip moves in a second.
	static float Speed(Transform strip)
	{
		float x = strip.position.x;
		Host.StepSeconds(0.5f);
		return (x - strip.position.x) * 2;
	}

	static void Press(string button, float wait)
	{
		Host.Tap(Warehouse.Button(button));
		Host.StepSeconds(wait);
	}

	static void Hold(string button, Func<bool> until)
	{
		Host.PointerDown(Warehouse.Button(button));
		Assert.True(Host.StepUntil(until, 15));
		Host.PointerUp();
		Host.Step();
	}
}
