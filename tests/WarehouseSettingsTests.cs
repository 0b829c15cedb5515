/*
 * Checks that a settings object survives the load of the Rows scene and stays the one Inst, and
 * that a copy built in the new scene loses its component while the first keeps its eight row
 * entries.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class WarehouseSettingsTests
{
	// Job 15: the warehouse's dynamic setting lives on across its scenes, one instance only.
	[Fact]
	public void DynamicSettingOutlivesSceneLoadsAndStaysSingle()
	{
		Host.Reset();
		var first = new GameObject("Settings").AddComponent<MainDynamicSetting>();
		Host.Step();
		Assert.Equal(8, first.openButtons.Count);

		GameObject second = null;
		UnityEngine.Events.UnityAction<Scene, LoadSceneMode> fill = (s, m) => Host.Build(() => second = new GameObject("Settings", typeof(MainDynamicSetting)));
		SceneManager.sceneLoaded += fill;
		SceneManager.LoadScene("Rows");
		Host.Step(2);
		// Unhooked so that later scene loads build no more copies.
		SceneManager.sceneLoaded -= fill;

		Assert.Equal("Rows", SceneManager.GetActiveScene().name);
		// A destroyed Unity object converts to false, so this shows that the first copy was not
		// destroyed.
		Assert.True(first);
		Assert.Same(first, MainDynamicSetting.Inst);
		Assert.True(second);
		Assert.Null(second.GetComponent<MainDynamicSetting>());
		Assert.Equal(8, first.openButtons.Count);
	}
}
