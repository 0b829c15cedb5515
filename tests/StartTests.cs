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
}
