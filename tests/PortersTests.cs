using System.Linq;
using OBTAVEL_Tutorials;
using UnityEngine;
using Xunit;

public class PortersTests
{
	// Job 22: the truck backs in, Martin calls the dogs; at age 2 a tap sends each dog to a post, at age 5 the child
	// drags it there. Then taps pass the boxes from Martin along the dogs; the last box ends the level with a score.
	[Theory]
	[InlineData(2, 6)]
	[InlineData(5, 8)]
	public void DogsPlacedPassTheBoxesToTheGoal(int age, int boxes)
	{
		var s = PortersScene.Load(age);
		s.PlaceDogs(age);
		for (int i = 0; i < boxes; i++) s.PassBox();
		Host.StepSeconds(6f);
		Assert.Equal(boxes, s.BoxesIn());
		Assert.Equal("50", s.score.text);
	}

	// The clock: 60 s after the dogs stand (and their greeting), the level ends, scored by the boxes passed (3 of 6 give 25).
	[Fact]
	public void ClockRunningOutScoresTheBoxesIn()
	{
		var s = PortersScene.Load(2);
		s.PlaceDogs(2);
		float placed = Time.time;
		for (int i = 0; i < 3; i++) s.PassBox();
		Host.StepSeconds(placed + 60f - Time.time);
		ScorePanelScene.CountsUp(s.score, 4f, "25");
		Assert.Equal(3, s.BoxesIn());
	}

	// A dog dropped beside the posts walks back to where it stood, and can be dragged again.
	[Fact]
	public void DogDroppedOffThePostsGoesBack()
	{
		var s = PortersScene.Load(5);
		Vector3 stood = s.dogs[0].transform.position;
		s.Drag(s.dogs[0], new Vector3(0, 3, 0));
		Host.StepSeconds(1.1f);
		Assert.Equal(stood, s.dogs[0].transform.position);
		s.Drag(s.dogs[0], s.posts[0].transform.position);
		Assert.Equal(s.posts[0].transform, s.dogs[0].transform.parent);
	}

	// Age 2's idle hint: 10 s without a tap, the hand taps above the next dog to place; once the dogs stand, above
	// the one holding the box.
	[Fact]
	public void IdleHandShowsTheNextDogToTap()
	{
		var s = PortersScene.Load(2);
		Host.StepUntil(() => s.dogs[0].GetComponent<Collider2D>().enabled, 20f);
		Host.StepSeconds(10f);
		Assert.Equal(s.dogs[0].transform.position + Vector3.up, Hand().position);
		s.PlaceDogs(2);
		Host.StepSeconds(11f);
		Assert.Equal(s.martin.transform.position + Vector3.up, Hand().position);
		s.Tap(s.martin);
		Assert.Null(GameObject.Find("FingerPrefab(Clone)"));
	}

	static Transform Hand() => GameObject.Find("FingerPrefab(Clone)").transform;
}
