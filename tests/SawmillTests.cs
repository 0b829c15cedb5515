using DG.Tweening;
using OBTAVEL.Audio;
using UnityEngine;
using Xunit;
using static SawmillScene;

public class SawmillTests
{
	// Job 23: five rounds of log, saw and boards; each round's boards end on the shelf of their shape and the crusts
	// on the crust shelf; then the score is counted up. Age 2 taps the log, the sawmill and the pile; age 5 works the
	// crane's remote and drags each board.
	[Theory]
	[InlineData(2)]
	[InlineData(5)]
	public void FiveRoundsOfBoardsOnTheShelvesEndWithAScore(int age)
	{
		var s = Load(age);
		for (int round = 0; round < 5; round++)
		{
			Assert.Equal(0, s.OnShelf(round));
			if (age == 2) s.Round2(); else s.Round5(round);
			Assert.Equal(2, s.OnShelf(round));
			Assert.Equal(round + 1, s.OnShelf(5));
		}
		ScorePanelScene.CountsUp(s.score, 2f, "50");
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("Exception"));
	}

	// Job 23, age 2: the hand taps the log, then the sawmill, then the pile; the sawmill answers only once the paw's
	// grab clip has ended. While the level waits for the log's tap, no paw tweens pile up.
	[Fact]
	public void HandShowsWhatToTapAndTheSawmillWaitsForTheGrab()
	{
		var s = Load(2);
		int paused = DOTween.PausedTweens().Count;
		Host.StepSeconds(1.6f);
		Assert.Equal(paused, DOTween.PausedTweens().Count);
		Assert.Equal((Vector3?)s.log.transform.position, StartScenes.Hand());
		Host.Tap(s.log.transform.position);
		Host.StepSeconds(3.4f);
		Assert.Equal((Vector3?)s.sawmill.transform.position, StartScenes.Hand());
		Host.Tap(s.sawmill.transform.position);
		Host.StepSeconds(1f);
		Assert.Equal(5.18f, s.paw.transform.position.x, 2);
		Host.Tap(s.sawmill.transform.position);
		Host.StepSeconds(2.1f);
		Assert.Equal(0.05f, s.paw.transform.position.x, 2);
		Host.StepSeconds(11.5f);
		Assert.Equal((Vector3?)(Vector3)Beams, StartScenes.Hand());
	}

	// Job 23, age 5: a board dropped on another shape's shelf is refused with a voice line and goes back to its place.
	[Fact]
	public void BoardOnTheWrongShelfIsRefused()
	{
		var s = Load(5);
		s.Saw5();
		Vector2 square = s.rounds[0].transform.GetChild(1).GetChild(0).position;
		Host.Drag(square, ShelfAt[5]);
		Host.Step();
		Assert.True(AudioControllerBase.IsSoundPlaying("p-61") || AudioControllerBase.IsSoundPlaying("p-62") || AudioControllerBase.IsSoundPlaying("p-63"));
		Host.StepSeconds(0.5f);
		Assert.Equal(square, (Vector2)s.rounds[0].transform.GetChild(1).GetChild(0).position);
		Assert.Equal(0, s.OnShelf(5));
	}

	// Job 23, age 5: the crane moves while a remote button is held and stops when the finger is lifted, also off the
	// remote.
	[Fact]
	public void CraneStopsWhenTheButtonIsLetGo()
	{
		var s = Load(5);
		Host.PointerDown(Left);
		Host.StepSeconds(0.5f);
		float x = s.paw.transform.position.x;
		Assert.True(x < 2f);
		Host.PointerMove(new Vector2(0, 4));
		Host.PointerUp();
		Host.StepSeconds(0.5f);
		Assert.Equal(x, s.paw.transform.position.x, 3);
		Assert.False(AudioControllerBase.IsSoundPlaying("Zvyk krana"));
	}
}
