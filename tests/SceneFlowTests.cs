using System.Collections.Generic;
using OBTAVEL;
using OBTAVEL.PopularNotify;
using OBTAVEL.SceneManagement;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneFlowTests
{
	// Job 5: a tap on a GoToSceneButton fades the screen out, loads its scene, and fades back in.
	[Fact]
	public void GoToSceneButtonFadesToItsScene()
	{
		Host.Reset();
		Host.StartPlayer();
		GameObject button = SceneFlowScene.GoToSceneButton("MainMenu", Scenes.Map);

		Host.ClickUI(button);
		Host.StepSeconds(0.25f);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Assert.InRange(StartScenes.FadeAlpha(), 0.3f, 0.7f);

		Assert.True(StartScenes.StepUntilScene("Map", 0.5f));
		Assert.InRange(StartScenes.FadeAlpha(), 0.9f, 1f);
		Host.StepSeconds(0.6f);
		Assert.Equal(0f, StartScenes.FadeAlpha());
	}

	class Probe : ISceneOffer
	{
		readonly List<int> asked;
		public Probe(int priority, List<int> asked) { this.priority = priority; this.asked = asked; }
		public int priority { get; }
		public OfferReply TryShow(string current_scene, string target_scene) { asked.Add(priority); return OfferReply.Continue; }
		public string OfferScene() => null;
		public bool IsEmpty() => false;
		public bool IsValid() => true;
		public ICollection<string> ScenesList() => null;
	}

	// Job 5: offers are asked lowest priority first; one that takes the switch shows its scene, and the asked scene stays the target.
	[Fact]
	public void OffersAreAskedByPriorityAndATakenSwitchShowsTheOfferScene()
	{
		Host.Reset();
		Host.StartPlayer();
		var asked = new List<int>();
		HomeAdsOffer.ForceShowNextScene();
		SceneLoaderBase.AddOffer(new Probe(80, asked));
		SceneLoaderBase.AddOffer(new Probe(-300, asked));

		SceneLoaderBase.SwitchToScene(Scenes.Level_Sorter.ToString());
		Host.StepSeconds(1.5f);
		Assert.Equal("HomeADSBox", SceneManager.GetActiveScene().name);
		Assert.Equal("Level_Sorter", SceneLoaderBase.GetTargetSceneName());
		Assert.Equal(new[] { -300, 80 }, asked);
	}

	// Job 5: the Back key (Escape) goes to the scene that the current scene's SwitchBackToScene names.
	[Fact]
	public void BackKeySwitchesToTheBackScene()
	{
		Host.Reset();
		Host.StartPlayer();
		SceneFlowScene.BackKey("Level_Sorter", Scenes.Map);

		Host.PressKey(KeyCode.Escape);
		Assert.True(StartScenes.StepUntilScene("Map", 1.5f));
	}
}
