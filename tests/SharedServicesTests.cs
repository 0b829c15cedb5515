using System.Collections.Generic;
using System.Threading;
using DG.Tweening;
using OBTAVEL;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SharedServicesTests
{
	// Jobs 2 and 13: the menu's age is kept for the levels; until it is chosen the buffer says none is stored.
	[Fact]
	public void AgeIsReportedUnstoredUntilChosen()
	{
		Host.Reset();
		Host.StartPlayer();
		Assert.True(BufferManager.GetVar<int>(BufferManagerData.Vars.Age, storageIndex: -1) < 0);
		Assert.Equal(0, BufferManager.GetVar<int>(BufferManagerData.Vars.Age));

		new GameObject("Age").AddComponent<AgeControl>().AgeOfPlayer(5);
		SceneManager.LoadScene("Map");
		Host.Step();
		Assert.Equal(5, BufferManager.GetVar<int>(BufferManagerData.Vars.Age, storageIndex: -1));
	}

	// Job 8: ad callbacks, from any thread, reach the game on the main thread in the next frame.
	[Fact]
	public void NextFrameCallRunsCallsInTheNextFrame()
	{
		Host.Reset();
		var frames = new List<int>();
		NextFrameCall.Add(() => { frames.Add(Time.frameCount); NextFrameCall.Add(() => frames.Add(Time.frameCount)); });
		var thread = new Thread(() => NextFrameCall.Add(() => frames.Add(Time.frameCount)));
		thread.Start();
		thread.Join();
		Host.Step(2);
		Assert.Equal(new[] { 1, 1, 2 }, frames);
	}

	// Job 8: the ads' startup call, made before the first scene, outlives the scene loads.
	[Fact]
	public void DelayedCallOutlivesSceneLoads()
	{
		Host.Reset();
		int calls = 0;
		DelayedCallHandler.DelayedCall(() => calls++, 0.5f, true);
		SceneManager.LoadScene("MainMenu");
		Host.StepSeconds(0.4f);
		Assert.Equal(0, calls);
		Host.StepSeconds(0.2f);
		Assert.Equal(1, calls);
	}

	// Job 1: DOTween's init pauses the tweens while the app is paused; on resume it plays again only those it paused.
	[Fact]
	public void AppResumePlaysOnlyTheTweensItsPausePaused()
	{
		Host.Reset();
		Host.StartPlayer();
		var target = new GameObject("Tweened").transform;
		Tween running = target.DOMoveX(5f, 10f), held = target.DOMoveY(5f, 10f).Pause();
		var services = GameObject.Find("OBTAVEL Services");
		services.SendMessage("OnApplicationPause", true);
		Assert.False(running.IsPlaying());
		services.SendMessage("OnApplicationPause", false);
		Assert.True(running.IsPlaying());
		Assert.False(held.IsPlaying());
	}
}
