using UnityEngine;
using Xunit;

public class ScorePanelTests
{
	// Job 13: a level done in 1.5 of its 2 minutes gives 25 coins, counted up once the panel has scaled in.
	[Fact]
	public void ScorePanelGivesCoinsForATime()
	{
		var stats = Started();
		stats.StartTimer();
		Host.StepSeconds(90f);

		stats.ScoringLevelInTime();
		Host.StepSeconds(0.15f);
		ScorePanelScene.CountsUp(stats.textScore, 2f, "25");
		Assert.Equal(Vector3.one, stats.panel.transform.localScale);
		Assert.True(stats.blocker.activeSelf);
	}

	// Job 13: a result of 12 of 20 gives 25 coins, counted up once, after the panel has scaled in.
	[Fact]
	public void ScorePanelGivesCoinsForAResult()
	{
		var stats = Started();
		stats.ScoringLevelInResult(12, 20);
		Host.StepSeconds(0.15f);
		ScorePanelScene.CountsUp(stats.textScore, 2f, "25");
	}

	// The player has started, and a scene holds the panel with 1 minute for age 5 and 2 for age 2.
	static LevelStatisticsPanel Started()
	{
		Host.Reset();
		Host.StartPlayer();
		Host.Step();
		LevelStatisticsPanel stats = null;
		Host.Build(() => stats = ScorePanelScene.Build(1f, 2f));
		return stats;
	}
}
