using OBTAVEL.Audio;
using UnityEngine;
using Xunit;
using static SculptureScene;

public class SculptureTests
{
	// Job 29: each part button sends the trolley for its part, which goes to its place (by itself at age 2; at age 5 the
	// child taps the place, and a wrong place is refused); the stars are welded; the crane lifts the figure onto the
	// podium (age 2 taps the figure and the podium, age 5 works the remote); then the score is counted up.
	[Theory]
	[InlineData(2)]
	[InlineData(5)]
	public void FigureAssembledWeldedAndCranedToThePodiumEndsWithAScore(int age)
	{
		var s = Load(age);
		if (age == 5)
		{
			s.Take(0);
			var wrong = s.Places.Find(p => p != s.PlaceOf(0));
			Host.Tap(Ready(wrong));
			Host.StepSeconds(3f);
			Assert.False(Placed(wrong) || Placed(s.PlaceOf(0)));
		}
		s.Assemble(age);
		Assert.True(s.Places.TrueForAll(Placed));
		s.Weld();
		s.Crane(age, false);
		Host.StepSeconds(8f);
		Assert.Equal(s.level.pawCranParent.transform, s.Figure.transform.parent);
		s.Crane(age, true);
		Host.StepSeconds(2f);
		Assert.Equal(s.podium.transform, s.Figure.transform.parent);
		ScorePanelScene.CountsUp(s.score, 6f, "50");
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("Exception"));
	}

	// Age 2's idle hint: 10 s without a tap, the hand taps a part button; once the parts stand, a star; once the stars
	// are welded, the figure; once the crane holds it, the podium. The hand goes when the figure stands.
	[Fact]
	public void IdleHandShowsWhatToTapNext()
	{
		var s = Load(2);
		Host.StepSeconds(10f);
		Assert.Equal(s.level.objButtonsParts[0].transform.position, StartScenes.Hand());
		s.Assemble(2);
		Host.StepSeconds(10f);
		Assert.Equal(s.Stars[0].transform.position, StartScenes.Hand());
		s.Weld();
		Host.StepSeconds(10f);
		Assert.Equal(s.Figure.transform.position, StartScenes.Hand());
		s.Crane(2, false);
		Host.StepSeconds(10f);
		Assert.Equal(s.podium.transform.position, StartScenes.Hand());
		s.Crane(2, true);
		Host.StepSeconds(5f);
		Assert.Null(StartScenes.Hand());
	}

	// Age 5's remote: the paw moves only while a button is held; the border stops it and turns that button off; the red
	// button shows only while the paw is over the figure.
	[Fact]
	public void RemoteMovesThePawBetweenTheBorders()
	{
		var s = Load(5);
		s.Assemble(5);
		s.Weld();
		Host.StepUntil(() => s.panel.activeSelf, 10f);
		Host.PointerDown(s.right.transform.position);
		Host.StepSeconds(0.2f);
		Host.PointerUp();
		Host.Step();
		float x = s.paw.transform.position.x;
		Host.StepSeconds(0.5f);
		Assert.Equal(x, s.paw.transform.position.x);
		Assert.False(s.red.activeSelf);
		Host.PointerDown(s.left.transform.position);
		Host.StepSeconds(1f);
		Host.PointerUp();
		Host.Step();
		Assert.InRange(s.paw.transform.position.x, CraneAt + 1f, CraneAt + 1.5f);
		Assert.False(s.left.GetComponent<Collider2D>().enabled);
		Host.Tap(s.left.transform.position);
		Assert.InRange(s.paw.transform.position.x, CraneAt + 1f, CraneAt + 1.5f);
	}

	// Age 5's spoken hint, when on: 30 s after a part is taken it names the place to tap (p-101), not the part again
	// (p-100); once it is off, the level's events no longer reach it.
	[Fact]
	public void AudioHintFollowsAnOlderChildAndLetsGoWhenOff()
	{
		var s = Load(5);
		s.level.gmAudioHint.SetActive(true);
		s.Take(0);
		Host.StepSeconds(5f);
		Host.StepUntil(() => AudioControllerBase.IsSoundPlaying("p-100") || AudioControllerBase.IsSoundPlaying("p-101"), 30f);
		Assert.True(AudioControllerBase.IsSoundPlaying("p-101"));
		s.level.gmAudioHint.SetActive(false);
		s.Assemble(5);
		Assert.DoesNotContain(Host.Log, line => line.Contains("couldn't be started"));
	}

	// The trolley goes for a part and brings it back to the places at its 10 units a second.
	[Fact]
	public void TrolleyBringsThePartBackAtItsSpeed()
	{
		var s = Load(5);
		s.Take(0);
		Host.StepUntil(() => !s.level.objButtonsParts[0].activeSelf, 10f);
		float back = Time.time + Mathf.Abs(s.trolley.transform.localPosition.x) / 10;
		Host.StepUntil(() => s.PlaceOf(0).GetComponent<Collider2D>().enabled, 3f);
		Assert.Equal(back, Time.time, 0.05f);
	}
}
