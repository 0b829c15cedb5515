using OBTAVEL.Audio;
using UnityEngine;
using Xunit;
using static ShipmentScene;

public class ShipmentTests
{
	// Job 28: the voice (and at age 2 the hand) asks for a container; the crane goes to it on a tap (age 2) or on the
	// arrows (age 5), takes it on the start button or the tap, then puts it on the ship on the next one.
	[Theory]
	[InlineData(2, "p-88", "p-89")]
	[InlineData(5, "p-90", "p-91")]
	public void CraneTakesAContainerOntoTheShip(int age, string pickHint, string dropHint)
	{
		var s = Load(age);
		Transform top = s.containers.GetChild(4);
		Host.StepSeconds(0.2f);
		Assert.True(AudioControllerBase.IsSoundPlaying(pickHint));
		Assert.Equal(age == 2 ? s.rightHint.position : null, StartScenes.Hand());

		s.Crane(age, -0.305f, true);
		Assert.Equal(s.paw, top.parent);
		Assert.True(AudioControllerBase.IsSoundPlaying(dropHint));
		Assert.Equal(age == 2 ? s.shipHint.position : null, StartScenes.Hand());

		s.Crane(age, 4.11f, false);
		Assert.Equal(s.ship, top.parent);
		Assert.Equal(4.11f, top.position.x, 1);
		Assert.Equal(-3f, top.position.y, 3);
		Assert.Equal(age == 2 ? s.leftHint.position : null, StartScenes.Hand());
	}

	// Age 2: the containers leave the two stacks in turn, top first, as the hand shows them in turn, onto the ship's two places,
	// a level higher every second time. After the fifth, no hint asks for more and a tap moves nothing.
	[Fact]
	public void FiveContainersGoInTurnFromTheStacksOntoTheShip()
	{
		var s = Load(2);
		var order = new Transform[5];
		for (int i = 0; i < 5; i++) order[i] = s.containers.GetChild(4 - i);
		Host.StepSeconds(0.2f);
		for (int i = 0; i < 5; i++)
		{
			Assert.Equal((i % 2 == 0 ? s.rightHint : s.leftHint).position, StartScenes.Hand());
			s.Crane(2, 0, true);
			s.Crane(2, 0, false);
			Assert.True(Vector3.Distance(new Vector3(i % 2 == 0 ? 4.11f : 7.858f, -3 + i / 2), order[i].position) < 0.001f);
		}
		Assert.Null(StartScenes.Hand());
		Assert.False(AudioControllerBase.IsSoundPlaying("p-88"));
		Vector3 paw = s.paw.position;
		Host.Tap(s.containers.position);
		Host.StepSeconds(1);
		Assert.Equal(paw, s.paw.position);
		Assert.DoesNotContain(Host.Log, l => l.Contains("Exception"));
	}

	// Age 5: an arrow held moves the paw, with the crane's sound, no farther than its limits; the boom turns after it;
	// the sound stops when the arrow is let go.
	[Fact]
	public void ArrowsMoveThePawWithinItsLimits()
	{
		var s = Load(5);
		Host.StepSeconds(0.2f);
		Host.PointerDown(s.left.transform.position);
		Host.StepSeconds(2);
		Assert.Equal(-4.58f, s.paw.position.x, 3);
		Assert.True(AudioControllerBase.IsSoundPlaying("Kran"));
		Assert.Equal(90 - 1.42f / 16 * 180 / 3.14f, s.arrow.eulerAngles.z, 2);
		Host.PointerUp();
		Host.PointerDown(s.right.transform.position);
		Host.StepSeconds(4);
		Assert.Equal(7.8f, s.paw.position.x, 3);
		Assert.Equal(90 - 13.8f / 16 * 180 / 3.14f, s.arrow.eulerAngles.z, 2);
		Host.PointerUp();
		Host.Step();
		Assert.False(AudioControllerBase.IsSoundPlaying("Kran"));
	}
}
