using UnityEngine;
using Xunit;

public class ScorePanelTests
{
	// Job 13: a level done in 1.5 of its 2 minutes gives 25 coins, counted up once the panel has scaled in.
	[Fact]
	public void ScorePanelGivesCoinsForATime()
	{
		Host.Reset();
		Host.StartPlayer();
		Host.Step();
		LevelStatisticsPanel stats = null;
		Host.Build(() => stats = ScorePanelScene.Build(1f, 2f));
		stats.StartTimer();
		Host.StepSeconds(90f);

		stats.ScoringLevelInTime();
		Host.StepSeconds(0.15f);
		Assert.Equal("", stats.textScore.text);
		Host.StepSeconds(2f);
		Assert.Equal("25", stats.textScore.text);
		Assert.Equal(Vector3.one, stats.panel.transform.localScale);
		Assert.True(stats.blocker.activeSelf);
	}
}
