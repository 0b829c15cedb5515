using OBTAVEL;
using OBTAVEL.Audio;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
	// Job 1: the player starts in InitScene and goes on to the menu; InitScene's objects live on.
	[Fact]
	public void StartReachesMainMenu()
	{
		StartScenes.Start();
		Assert.True(StartScenes.StepUntilScene("MainMenu", 1f));
		Assert.True(GameController.Instance);
		Assert.True(GameSettingsSaver.Instance);
	}

	// Job 2: the menu plays its music and sends a truck every 5 s; Play for age 5 sets the age and goes to the map.
	[Fact]
	public void PlayForAge5SetsTheAgeAndReachesTheMap()
	{
		StartScenes.Start();
		StartScenes.StepUntilScene("MainMenu", 1f);
		Host.StepSeconds(0.5f);
		Assert.True(AudioControllerBase.IsSoundPlaying("Background"));
		var first = Object.FindObjectOfType<GarbageTruckMenuController>();
		Host.StepSeconds(5f);
		Assert.False(first);
		Assert.True(Object.FindObjectOfType<GarbageTruckMenuController>());

		Host.ClickUI(StartScenes.PlayButton5.gameObject);
		Assert.Equal(5, BufferManager.GetVar<int>(BufferManagerData.Vars.Age));
		Assert.True(StartScenes.StepUntilScene("Map", 2f));
	}

	// Job 3: the first map visit tours the map with its voice lines, then offers the warehouse; a tap on its icon opens the intro list.
	[Fact]
	public void FirstMapVisitEndsInTheWarehouseIntro()
	{
		Assert.True(StartScenes.ToMap(2, () => MapScenes.Map()));
		var icon = Object.FindObjectOfType<MapController>().icons[0].GetComponent<IconController>();
		Assert.True(Host.StepUntil(() => icon.CanTap, 120f));
		Assert.True(AudioControllerBase.IsSoundPlaying("p-9"));

		Host.Tap(icon.transform.position);
		Assert.True(StartScenes.StepUntilScene("SC0_INTRO_LIST", 1.5f));
	}

	// Job 4: a later map visit (here after a level's end) offers the unfinished level with its voice line, saves it,
	// sets it for the road and opens the road after 10 s; the sawmill's icon opens the sawmill itself; once every level is
	// done, all icons show and one opens after 10 s.
	[Fact]
	public void LaterMapVisitOffersAnUnfinishedLevelSavesAndLoadsIt()
	{
		StartScenes.Start();
		StartScenes.Fill("MapSkip", () => MapScenes.MapSkip());
		foreach (Levels level in System.Enum.GetValues(typeof(Levels)))
			if (level != Levels.LevelPorters)
				PlayerPrefs.SetInt(level.ToString(), 1);
		StartScenes.StepUntilScene("MainMenu", 1f);

		SceneLoader.SwitchToScene(Scenes.MapSkip);
		StartScenes.StepUntilScene("MapSkip", 2f);
		Host.Step();
		var icons = Object.FindObjectOfType<MapSkeepController>().icons;
		Assert.True(icons[(int)Levels.LevelPorters].GetComponent<IconController>().CanTap);
		Assert.True(AudioControllerBase.IsSoundPlaying("p-77"));
		Assert.Equal(Levels.LevelPorters, GameController.Instance.level);
		Assert.Equal(1, PlayerPrefs.GetInt("LevelPorters"));
		Assert.False(StartScenes.StepUntilScene("Level_Road", 9f));
		Assert.True(StartScenes.StepUntilShown("Level_Road", 2f));
		Assert.Equal(1, GameController.Instance.levelsPlayedCounter);

		PlayerPrefs.SetInt(Levels.LevelSawmil.ToString(), 0);
		SceneLoader.SwitchToScene(Scenes.MapSkip);
		StartScenes.StepUntilShown("MapSkip", 2f);
		Host.Tap(Object.FindObjectOfType<MapSkeepController>().icons[(int)Levels.LevelSawmil].transform.position);
		Assert.True(StartScenes.StepUntilShown("Level_Sawmill", 2f));
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("Exception"));

		SceneLoader.SwitchToScene(Scenes.MapSkip);
		StartScenes.StepUntilScene("MapSkip", 2f);
		Host.Step();
		icons = Object.FindObjectOfType<MapSkeepController>().icons;
		Assert.All(icons, icon => Assert.True(icon.activeSelf));
		Assert.Equal(1, PlayerPrefs.GetInt("allLevelsDone"));
		Assert.True(Host.StepUntil(() => SceneManager.GetActiveScene().name != "MapSkip", 12f));
	}
}
