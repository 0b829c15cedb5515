using UnityEngine;
using Xunit;
using static ExcavatorsScene;

public class ExcavatorsTests
{
	// Job 19: the child steers the truck under the excavator that digs; each catch fills a fifth of the gauge, and the
	// full truck goes on to part two.
	[Theory]
	[InlineData(2)]
	[InlineData(5)]
	public void SteeringUnderTheSoilFillsTheTruckAndGoesOnToPartTwo(int age)
	{
		var s = PartOne(age);
		for (int i = 1; i <= 5; i++)
		{
			s.Catch();
			Assert.Equal(i * 0.2f, s.gauge.fillAmount, 3);
		}
		Assert.True(StartScenes.StepUntilScene("Level_ExcavatorsPartTwo", 6));
	}

	// Job 19, age 2: after 10 s without steering the hand drags along the road; steering hides it.
	[Fact]
	public void IdleHintDragsTheTruckUntilItIsSteered()
	{
		var s = PartOne(2);
		Host.StepSeconds(11f);
		Assert.NotNull(StartScenes.Hand());
		s.Catch();
		Assert.Null(StartScenes.Hand());
	}

	// Job 20: on the first visit the hand shows take; the tutorial truck stops under the excavator, takes the drop and
	// drives off, then the game starts. The tutorial is saved: the next start goes straight to the trucks.
	[Fact]
	public void FirstVisitPlaysTheTutorialAndSavesIt()
	{
		var s = PartTwo(2);
		Host.StepSeconds(1.1f);
		Assert.Equal((Vector3?)(s.level.btnTake.transform.position + new Vector3(1.5f, 1)), StartScenes.Hand());
		s.Take();
		Assert.Null(StartScenes.Hand());
		Assert.True(Host.StepUntil(() => s.level.btnDrop.interactable, 2));
		Assert.Single(All<GarbageTruckTutorial>());
		s.Load();
		Assert.Equal(1, PlayerPrefs.GetInt("LevelExcavatorsEducation"));
		Assert.True(Host.StepUntil(() => All<GarbageTruckTutorial>().Length == 0, 3));
		Assert.Equal(0f, s.gauge.fillAmount);
		Host.Step(2);
		Assert.True(CarNear(10, 12));

		s = PartTwo(2, restart: true);
		Host.StepSeconds(1.1f);
		Assert.Null(StartScenes.Hand());
		Assert.True(CarNear(10, 12));
		Assert.Empty(All<GarbageTruckTutorial>());
	}

	// Job 20: each load into a passing truck fills the gauge (5 loads at age 2, 10 at age 5); the full gauge ends the
	// level: the buttons lock, the score is counted up on the panel, and no truck comes any more.
	[Theory]
	[InlineData(2, 5)]
	[InlineData(5, 10)]
	public void LoadsFillTheGaugeUntilTheScoreShows(int age, int loads)
	{
		var s = PartTwo(age);
		s.Load();
		for (int i = 1; i <= loads; i++)
		{
			Assert.False(s.score.gameObject.activeInHierarchy);
			s.Load();
			Assert.Equal((float)i / loads, s.gauge.fillAmount, 3);
		}
		Assert.False(s.level.btnTake.interactable);
		Host.StepSeconds(2f);
		Assert.Equal("50", s.score.text);
		Host.StepSeconds(10f);
		Assert.Empty(All<ACarExcavators>());
		Assert.False(s.level.btnTake.interactable);
	}

	// Job 20: soil dropped with no truck below makes a heap on the road: the buttons lock, the bulldozer comes and
	// pushes the heap away, then take works again and trucks come again.
	[Fact]
	public void HeapOnTheRoadBringsTheBulldozer()
	{
		var s = PartTwo(2);
		s.Load();
		s.Load();
		s.Take();
		Host.StepUntil(() => s.level.btnDrop.interactable && !CarNear(-1, 9), 10);
		s.Drop();
		Assert.NotNull(GameObject.FindWithTag("Obstacle"));
		Host.StepSeconds(2f);
		Assert.False(s.level.btnTake.interactable || s.level.btnDrop.interactable);
		Assert.Single(All<BuldoserControler>());
		Assert.True(Host.StepUntil(() => GameObject.FindWithTag("Obstacle") == null, 8));
		Assert.True(Host.StepUntil(() => s.level.btnTake.interactable, 8));
		Assert.Empty(All<BuldoserControler>());
		s.Load();
		Assert.Equal(0.4f, s.gauge.fillAmount, 3);
	}

	// Job 20, age 2: after 10 s without a press the hand taps the button to press next, take and then drop, also when
	// a take came before the hint began (while the tutorial truck drove off).
	[Fact]
	public void IdleHintTapsTheButtonToPressNext()
	{
		var s = PartTwo(2);
		s.Load();
		s.Load();
		Host.StepSeconds(10.5f);
		Assert.Equal((Vector3?)s.level.btnTake.transform.position, StartScenes.Hand());
		s.Take();
		Assert.Null(StartScenes.Hand());
		Assert.True(Host.StepUntil(() => StartScenes.Hand() == s.level.btnDrop.transform.position, 60));
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("Exception"));
	}
}
