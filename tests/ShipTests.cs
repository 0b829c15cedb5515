using OBTAVEL.Audio;
using UnityEngine;
using Xunit;
using static Ship;

public class ShipTests
{
	// Job 24: grinding along each part's outline cuts it out; each part flies to its place on the ship, and with the
	// last one there the welding level loads.
	[Fact]
	public void GrindingEachOutlineSendsThePartsToTheShipAndGoesOnToWelding()
	{
		Start(5);
		Host.StepSeconds(3.5f);
		var ship = Find("Ship").transform;
		for (int i = 1; i < Parts; i++)
		{
			Stroke(6, Outline(i));
			Host.StepSeconds(2.2f);
			Assert.True(ship.GetChild(i - 1).gameObject.activeSelf);
		}
		Assert.Equal(Parting, StartScenes.Scene);
		Stroke(6, Outline(Parts));
		Assert.True(StartScenes.StepUntilScene(Welding, 5));
	}

	// Job 25: at age 2 a tap on a part welds it into its hole; at age 5 the part, then its hole. With every hole filled
	// the painting level loads.
	[Theory]
	[InlineData(2)]
	[InlineData(5)]
	public void WeldingEachPartIntoItsHoleGoesOnToPainting(int age)
	{
		Start(age, Welding);
		Host.Step();
		for (int i = 1; i <= Parts; i++)
		{
			Host.Tap(Find("Part_" + i).transform.position);
			if (age == 5) Host.Tap(Find("Hole_" + i).transform.position);
			if (i < Parts) Assert.True(Host.StepUntil(() => Find("Hole_" + i).GetComponent<SpriteRenderer>().enabled, 5));
			Host.StepSeconds(6);
		}
		Assert.True(StartScenes.StepUntilScene(Painting, 5));
	}

	// Job 26: spraying row by row over the floor paints it; past its share the paint fades in, the spray goes and the
	// score panel counts the coins.
	[Fact]
	public void SprayingOverTheFloorEndsWithAScore()
	{
		Start(5, Painting);
		Host.Step();
		var score = Object.FindObjectOfType<LevelStatisticsPanel>().textScore;
		Stroke(20, new Vector2(0, -1), new Vector2(8, -1));
		Host.StepSeconds(3);
		Assert.Equal("", score.text);
		for (float y = -3.6f; y < 0; y += 1.2f)
			Stroke(20, new Vector2(0, y), new Vector2(8, y), new Vector2(8, y + .6f), new Vector2(0, y + .6f));
		Host.StepSeconds(3);
		Assert.Equal("50", score.text);
		Assert.False(Find("Spray"));
	}

	// Jobs 24-26: at age 2, after 10 s with nothing done, the hand shows what to do: grind the first part's outline,
	// tap the first part, spray the floor; the child's press hides it. At age 5 no hand shows.
	[Theory]
	[InlineData(2)]
	[InlineData(5)]
	public void IdleHandShowsAtAgeTwoUntilTheChildActs(int age)
	{
		foreach (var (scene, part) in new[] { (Parting, "Part_1"), (Welding, "Part_1"), (Painting, "Floor") })
		{
			Start(age, scene);
			Host.StepSeconds(10.5f);
			var at = (Vector2)Find(part).transform.position;
			if (age == 2) Assert.InRange(Vector2.Distance(at, (Vector2)StartScenes.Hand()), 0, scene == Painting ? 4 : 1);
			else Assert.Null(StartScenes.Hand());
			Host.Tap(at);
			Assert.Null(StartScenes.Hand());
		}
	}

	// Job 24: a part ground along one side only (under 70% of its outline) stays in the plate; grinding the rest of
	// the outline sends it to the ship.
	[Fact]
	public void PartFliesOnlyOnceMostOfItsOutlineIsGround()
	{
		Start(5);
		Host.StepSeconds(3.5f);
		var outline = Outline(1);
		var place = Find("Ship").transform.GetChild(0).gameObject;
		Stroke(6, outline[0], outline[1]);
		Host.StepSeconds(2.2f);
		Assert.False(place.activeSelf);
		Stroke(6, outline[1..]);
		Host.StepSeconds(2.2f);
		Assert.True(place.activeSelf);
	}

	// Job 25, age 5: a part and then another part's hole is refused with a voice line, and the hole stays empty; the
	// child can then pick that hole's own part and weld it there.
	[Fact]
	public void WrongHoleIsRefusedAndAnotherPartCanBePicked()
	{
		Start(5, Welding);
		Host.Step();
		Host.Tap(Find("Part_1").transform.position);
		Host.Tap(Find("Hole_2").transform.position);
		Assert.True(AudioControllerBase.IsSoundPlaying("p-66"));
		Host.StepSeconds(3);
		Assert.False(Find("Hole_2").GetComponent<SpriteRenderer>().enabled);
		Host.Tap(Find("Part_2").transform.position);
		Host.Tap(Find("Hole_2").transform.position);
		Assert.True(Host.StepUntil(() => Find("Hole_2").GetComponent<SpriteRenderer>().enabled, 5));
		Assert.False(Find("Hole_1").GetComponent<SpriteRenderer>().enabled);
	}
}
