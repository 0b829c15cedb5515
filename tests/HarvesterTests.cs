using UnityEngine;
using Xunit;

public class HarvesterTests
{
	// Job 21: drive, saw a tree, move the trunk's parts, take the branches to the truck and plant a seedling in the
	// stump; the fifth seedling ends the level with its score, the lesson saved and the harvester stopped.
	[Theory]
	[InlineData(2)]
	[InlineData(5)]
	public void FiveSeedlingsFinishTheLevelWithAScore(int age)
	{
		var s = HarvesterScene.Ready(age);
		for (int i = 0; i < 5; i++) s.PlayRound();
		Host.StepSeconds(2);

		Assert.Equal("50", s.score.text);
		Assert.Equal(1, PlayerPrefs.GetInt("LevelHarvesterEducation"));
		float x = s.harvester.transform.position.x;
		s.TapSky();
		Host.StepSeconds(2.5f);
		Assert.Equal(x, s.harvester.transform.position.x);
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception"));
	}

	// Job 21: left idle, the finger hint shows the next step (drive: the hand at the road's start) after 10 s; a move hides it.
	[Fact]
	public void IdleFingerHintAppearsAfterTenSeconds()
	{
		var s = HarvesterScene.Ready(2);
		Host.StepSeconds(8);
		Assert.Null(GameObject.Find("FingerPrefab(Clone)"));
		Host.StepSeconds(2);
		Assert.Equal(Vector3.zero, GameObject.Find("FingerPrefab(Clone)").transform.position);
		s.TapSky();
		Assert.Null(GameObject.Find("FingerPrefab(Clone)"));
	}

	// The intro (voice lines, the vehicles shown in turn) plays until the lesson is saved; on later visits the
	// controls come after 2 s.
	[Fact]
	public void IntroPlaysOnTheFirstVisitOnly()
	{
		var s = HarvesterScene.Load(2);
		Host.StepSeconds(2.5f);
		s.TapSky();
		Host.StepSeconds(3);
		Assert.Equal(0f, s.harvester.transform.position.x);
		Host.StepSeconds(1);

		s = HarvesterScene.Load(2, keepPrefs: true);
		Host.StepSeconds(2.5f);
		s.TapSky();
		Host.StepSeconds(2.5f);
		Assert.Equal(8.5f, s.harvester.transform.position.x);
	}

	// The saw cuts only a tree the harvester stands at: at 5 the tree must be within reach, at 2 the harvester must
	// have driven there first.
	[Theory]
	[InlineData(2)]
	[InlineData(5)]
	public void OnlyATreeWithinReachIsSawn(int age)
	{
		HarvesterScene.Ready(age);
		var tree = GameObject.FindWithTag("HarvesterTree");
		Host.Tap(tree.transform.position + Vector3.up * 1.8f);
		Host.StepSeconds(6);
		Assert.True(tree);
		Assert.Null(GameObject.FindWithTag("Stump"));
	}

	// Age 5: a seedling goes only into an empty stump; a refused one goes back to its place, and a drag on a planted
	// seedling moves nothing.
	[Fact]
	public void ASeedlingGoesOnlyIntoAnEmptyStump()
	{
		var s = HarvesterScene.Ready(5);
		s.PlayRound();
		var full = s.level.currentStump;
		var planted = full.transform.GetChild(0).gameObject;
		s.PlayRound(plant: false, drive: 0.2f);
		var seedling = GameObject.FindWithTag("Seedling");
		Vector3 home = seedling.transform.position;

		s.Plant(seedling, full);
		Assert.Equal(home, seedling.transform.position);
		s.Plant(planted, s.level.currentStump);
		Assert.Equal(full.transform.position, planted.transform.position);
		Assert.Equal(home, seedling.transform.position);
		Assert.Equal(1, s.level.seedlingCount);
		s.Plant(seedling, s.level.currentStump);
		Assert.Equal(s.level.currentStump.transform.position, seedling.transform.position);
		Assert.Equal(2, s.level.seedlingCount);
	}
}
