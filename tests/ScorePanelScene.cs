using OBTAVEL;
using UnityEngine;
using UnityEngine.UI;

// Builds the level score panel as a level's scene holds it: a canvas whose panel is hidden and scaled
// to nothing until the level scores. Call it inside the scene's Host.Build.
public static class ScorePanelScene
{
	public static LevelStatisticsPanel Build(float maxMinutesFor5, float maxMinutesFor2)
	{
		CanvasConstructor.CreateCanvas("StatisticsCanvas", RenderMode.ScreenSpaceOverlay, out RectTransform canvas);
		var stats = canvas.gameObject.AddComponent<LevelStatisticsPanel>();
		stats.MaxTimeFor5Age = maxMinutesFor5;
		stats.MaxTimeFor2Age = maxMinutesFor2;
		stats.panel = CanvasConstructor.AddObject("Panel", canvas, out RectTransform panel);
		panel.localScale = Vector3.zero;
		stats.animFoot = CanvasConstructor.AddObject("Foot", panel, out RectTransform foot).AddComponent<Animator>();
		stats.particle = CanvasConstructor.AddObject("Particle", panel, out RectTransform particle);
		stats.levelImage = CanvasConstructor.AddObject("LevelImage", panel, out RectTransform image).AddComponent<Image>();
		stats.textScore = CanvasConstructor.AddText(panel, Vector2.zero, Vector2.one);
		stats.blocker = CanvasConstructor.AddObject("Blocker", canvas, out RectTransform blocker);
		stats.blocker.SetActive(false);
		stats.panel.SetActive(false);
		return stats;
	}

	// The panel shows no score yet; seconds later it has counted up to coins.
	public static void CountsUp(Text score, float seconds, string coins)
	{
		Xunit.Assert.Equal("", score.text);
		Host.StepSeconds(seconds);
		Xunit.Assert.Equal(coins, score.text);
	}
}
