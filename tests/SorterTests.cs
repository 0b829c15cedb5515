using System.Linq;
using OBTAVEL.Audio;
using UnityEngine;
using Xunit;

public class SorterTests
{
	static GameObject Hand() => GameObject.Find("FingerPrefab(Clone)");

	// Job 27: the child taps (age 2) or swipes (age 5) each part into its open box, and at age 5 swipes the others
	// down. Each part fills its box's bar by a tenth; both bars full end the round before the clock: the score goes by
	// the time taken, and no more parts come.
	[Theory]
	[InlineData(2)]
	[InlineData(5)]
	public void BothBarsFullScoreByTime(int age)
	{
		var s = SorterScene.Load(age, 1);
		s.Sort(p => s.Side(p) != 0 ? s.Side(p) : age == 5 ? 0 : null, () => s.Scored, 67);
		Assert.Equal(1f, s.leftBar.localScale.y, 3);
		Assert.Equal(1f, s.rightBar.localScale.y, 3);
		Assert.NotEqual("00", s.clock.text);
		Host.StepSeconds(6);
		Assert.Equal("50", s.score.textScore.text);
		Assert.DoesNotContain(s.belt.Cast<Transform>(), t => t.gameObject.activeSelf);
	}

	// Job 27: the clock starts once at 60 when the belt starts, 7 s in, and counts down; when it runs out the score
	// goes by how full the bars are: here the left one only, half of the whole.
	[Fact]
	public void ClockRunningOutScoresByResult()
	{
		var s = SorterScene.Load(2, 1);
		Host.StepSeconds(7.1f);
		Assert.Equal("60", s.clock.text);
		s.Sort(p => s.Side(p) == -1 ? -1 : null, () => s.Scored, 58.8f);
		Assert.Equal("01", s.clock.text);
		Assert.False(s.Scored);
		Host.StepSeconds(1.2f);
		Assert.True(s.Scored);
		Assert.Equal(1f, s.leftBar.localScale.y, 3);
		Host.StepSeconds(2);
		Assert.Equal("25", s.score.textScore.text);
	}

	// Age 5: a part swiped to the other box is thrown out with the "wrong box" line, one swiped down falls; neither
	// fills a bar.
	[Fact]
	public void WrongSwipesFillNothing()
	{
		var s = SorterScene.Load(5, 1);
		var bolt = s.Next(p => p.name.StartsWith("Bolt"));
		s.Send(bolt, 1);
		Assert.True(AudioControllerBase.IsSoundPlaying("p-66"));
		var gear = s.Next(p => p.name.StartsWith("Gear"));
		float y = gear.transform.position.y;
		s.Send(gear, 0);
		Host.StepSeconds(0.5f);
		Assert.True(gear.transform.position.y < y - 0.5f);
		Host.StepSeconds(2.5f);
		Assert.False(bolt.gameObject.activeSelf || gear.gameObject.activeSelf);
		Assert.Equal(0f, s.leftBar.localScale.y + s.rightBar.localScale.y);
	}

	// Age 2: a tapped part that fits no open box falls, with one whoosh, and fills nothing.
	[Fact]
	public void TapOnAPartOfNoBoxDropsItOnce()
	{
		var s = SorterScene.Load(2, 1);
		var part = s.Next(p => s.Side(p) == 0);
		s.Send(part, 0);
		Assert.Single(Object.FindObjectsOfType<AudioSource>(), a => a.isPlaying && a.clip.name == "Zvyk zaleta");
		Host.StepSeconds(1f);
		Assert.False(part.gameObject.activeSelf);
		Assert.Equal(0f, s.leftBar.localScale.y + s.rightBar.localScale.y);
	}

	// Age 2: 10 s without a tap once the belt runs, the hand taps a bolt or gear and goes along with it; a tap on a
	// part hides it. Age 5 has no hand.
	[Fact]
	public void IdleHintShowsABoltOrGearAtAgeTwo()
	{
		SorterScene.Load(5, 1);
		Host.StepSeconds(30);
		Assert.Null(Hand());
		var s = SorterScene.Load(2, 1);
		Host.StepSeconds(16);
		Assert.Null(Hand());
		Assert.True(Host.StepUntil(() => Hand() != null, 2));
		Assert.Matches("^(Bolt|Gear)", Hand().transform.parent.name);
		s.Send(s.Next(p => true), 0);
		Assert.Null(Hand());
	}
}
