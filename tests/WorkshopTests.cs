using System.Linq;
using UnityEngine;
using Xunit;

public class WorkshopTests
{
	// Job 31, the first visit: the car that the road's vehicle hit stands in its colour; the motor is broken; its fix
	// button opens the cogwheel puzzle, the child fits the gears, then bins the broken motor, fits a new one from the
	// parts panel, and the van goes back to the road.
	[Theory]
	[InlineData(2)]
	[InlineData(5)]
	public void EngineRepairThroughTheCogwheelPuzzle(int age)
	{
		var s = WorkshopScene.Load(age);
		Assert.StartsWith(s.parts[0].transform.parent.Find("CarBody").GetComponent<SpriteRenderer>().sprite.name, MainRoadAndWorkshopController.Instance.carColour);
		Host.Tap(s.fixMotor.transform.position);
		Host.StepSeconds(1.2f);
		var axles = Object.FindObjectsOfType<AxisController>();
		foreach (var gear in s.gears)
			WorkshopScene.Move(gear, axles.First(a => a.GetColour() == gear.colour).transform.position, age, 1.5f);
		Assert.All(axles, a => Assert.True(a.ActiveCogwheel.speed > 0));
		Host.StepSeconds(3.5f);
		ReplacePart(s, "motor", age);
	}

	// Job 31, the fourth visit: the battery sparks; its fix button opens the piping puzzle, the child turns the pieces
	// until the lamp lights, then replaces the battery.
	[Theory]
	[InlineData(2)]
	[InlineData(5)]
	public void EngineRepairThroughThePipingPuzzle(int age)
	{
		var s = WorkshopScene.Load(age, 0, 1);
		Assert.False(s.fixMotor.activeSelf);
		Host.Tap(s.fixWire.transform.position);
		Host.StepSeconds(1.2f);
		foreach (var piece in Object.FindObjectsOfType<PipingInfo>())
			for (int taps = 0; taps < 4 && !piece.RightPosition; taps++)
			{
				Host.Tap(piece.transform.position);
				Host.StepSeconds(0.2f);
			}
		Host.StepSeconds(4.5f);
		ReplacePart(s, "battery", age);
	}

	// Job 31, the second visit: age 2 taps the duck out of the engine four times, age 5 swipes it out three times.
	[Theory]
	[InlineData(2)]
	[InlineData(5)]
	public void DuckIsPulledOutOfTheEngine(int age)
	{
		var s = WorkshopScene.Load(age, 1);
		Assert.True(s.duck.activeInHierarchy);
		for (int i = 0; i < (age == 2 ? 4 : 3); i++)
			if (age == 2) Host.Tap(s.duck.transform.position);
			else Host.Drag(s.duck.transform.position, s.duck.transform.position + Vector3.right * 3);
		Host.Step();
		Assert.True(s.duck.GetComponent<Rigidbody2D>().velocity.y > 0);
		Assert.True(WorkshopScene.BackOnRoad());
	}

	// Job 31, the third visit: age 5 taps both ends of each coloured wire, age 2 one end of each; the whole wires show.
	[Theory]
	[InlineData(2)]
	[InlineData(5)]
	public void ColouredWiresAreJoined(int age)
	{
		var s = WorkshopScene.Load(age, 2);
		foreach (var end in s.wires.Where((w, i) => age == 5 || i % 2 == 0))
			Host.Tap(end.transform.position);
		Assert.All(Object.FindObjectsOfType<WireWholeController>(), w => Assert.True(w.GetComponent<SpriteRenderer>().enabled));
		Assert.Equal(0, MainRoadAndWorkshopController.Instance.CountWorkshop);
		Assert.True(WorkshopScene.BackOnRoad());
	}

	// The cogwheel puzzle at age 5: a gear dropped off the axles slides back to the tray; a gear of 16 teeth has its
	// tooth marks all round, the last on the first; the drive gear of 24 teeth turns the other; a gear taken off and
	// fitted again after the win does not win again.
	[Fact]
	public void CogwheelRules()
	{
		var s = WorkshopScene.Load(5);
		Host.Tap(s.fixMotor.transform.position);
		Host.StepSeconds(1.2f);
		int wins = 0;
		Object.FindObjectOfType<Workshop.CogwheelManager>().GameOverEvent += () => wins++;
		var axles = Object.FindObjectsOfType<AxisController>();
		Vector3 tray = s.gears[1].transform.position;
		Host.Drag(tray, Vector3.zero);
		Host.StepSeconds(3.5f);
		Assert.Equal(tray, s.gears[1].transform.position);

		foreach (var gear in s.gears)
			WorkshopScene.Move(gear, axles.First(a => a.GetColour() == gear.colour).transform.position, 5, 0.1f);
		TorqueScript driven = axles[1].ActiveCogwheel;
		Assert.Equal(7.5f, axles[0].ActiveCogwheel.speed);
		Assert.Equal(11.25f, driven.speed);
		Assert.True((driven.points_1.Last().transform.localPosition - driven.transform.Find("point").localPosition).magnitude < 1e-3f);
		Host.Tap(axles[1].transform.position);
		Assert.True(Host.StepUntil(() => !driven.gameObject.activeSelf, 1.5f));
		WorkshopScene.Move(s.gears[1], axles[1].transform.position, 5, 3f);
		Assert.NotNull(axles[1].ActiveCogwheel);
		Assert.Equal(1, wins);
	}

	// The engine at age 5, on the visit of a filter: no fix button, the filter waits for the bin at once; dropped short
	// of the bin it goes back to its place; a part that is not broken is refused from the panel with a mistake sound,
	// and the new filter dropped off its place is not fitted. The next visit brings the duck and the next part.
	[Fact]
	public void EngineRules()
	{
		var s = WorkshopScene.Load(5, 0, 2);
		Assert.False(s.fixMotor.activeSelf || s.fixWire.activeSelf);
		Assert.Equal(1, MainRoadAndWorkshopController.Instance.CountWorkshop);
		Assert.Equal(3, MainRoadAndWorkshopController.Instance.CountBrokenMotor);
		var part = s.parts[2];
		Vector3 place = part.transform.position;
		WorkshopScene.Move(part, Vector3.zero, 5, 1f);
		Assert.Equal(place, part.transform.position);
		WorkshopScene.Move(part, s.bin.transform.position, 5, 3f);
		WorkshopScene.Move(s.buttons[0], place, 5, 0.1f);
		Assert.Equal(1, Enumerable.Range(1, 3).Sum(n => WorkshopScene.Playing("mistake_" + n)));
		Assert.Equal(Vector3.one, s.buttons[0].transform.localScale);
		WorkshopScene.Move(s.buttons[2], Vector3.zero, 5, 0.1f);
		Assert.True(part.Hide);
		Assert.Equal(Vector3.one, s.buttons[2].transform.localScale);
	}

	// The broken part lights up for the bin; binned, the parts panel offers it among others; fitted, the stars play
	// once and the hood closes.
	static void ReplacePart(WorkshopScene s, string broken, int age)
	{
		var part = s.parts.Single(p => p.DetailName == broken);
		Assert.True(part.PlayPazleGame);
		WorkshopScene.Move(part, s.bin.transform.position, age, 5f);
		Assert.True(part.Hide);
		WorkshopScene.Move(s.buttons.Single(b => b.DetailID == broken), part.transform.position, age, 0);
		Assert.True(Host.StepUntil(() => !part.Hide, 4f));
		Assert.Equal(1, WorkshopScene.Playing("StarsSound"));
		Assert.True(WorkshopScene.BackOnRoad());
	}

	// The engine at age 2: a broken filter tapped again on its way to the bin is binned once, and the round goes on to
	// the new filter and back to the road.
	[Fact]
	public void BrokenPartTappedTwiceOnItsWay()
	{
		var s = WorkshopScene.Load(2, 0, 2);
		var part = s.parts[2];
		Host.Tap(part.transform.position);
		Host.StepSeconds(1f);
		WorkshopScene.Move(part, s.bin.transform.position, 2, 5f);
		Assert.True(part.Hide);
		WorkshopScene.Move(s.buttons[2], part.transform.position, 2, 0);
		Assert.True(Host.StepUntil(() => !part.Hide, 4f));
		Assert.True(WorkshopScene.BackOnRoad());
	}

	// A parts panel that slides on both axes comes to its shown place on both, and goes back to its hidden place.
	[Fact]
	public void PartsPanelSlidingOnBothAxes()
	{
		var s = WorkshopScene.Load(2, 0, 2);
		var panel = WorkshopScene.Set(Object.FindObjectOfType<PanelController>(), "Horizontal", true, "xVisiblePosition", -110f, "xInvisiblePosition", -410f);
		var rect = panel.GetComponent<RectTransform>();
		WorkshopScene.Move(s.parts[2], s.bin.transform.position, 2, 5f);
		Assert.True((rect.anchoredPosition - new Vector2(-110, -300)).magnitude < 1e-3f);
		WorkshopScene.Move(s.buttons[2], s.parts[2].transform.position, 2, 4f);
		Assert.True((rect.anchoredPosition - new Vector2(-410, -900)).magnitude < 1e-3f);
	}

	// The cogwheel puzzle at age 5 with three axles: a gear dropped off the axles slides back to the tray at its own
	// pace, 2 units a second; the gear listed last sits between the drive gear and the far one, and once all are fitted
	// all three turn and the puzzle is won.
	[Fact]
	public void CogwheelDropsAndChain()
	{
		var s = WorkshopScene.Load(5, axles: 3);
		Host.Tap(s.fixMotor.transform.position);
		Host.StepSeconds(1.2f);
		int wins = 0;
		Object.FindObjectOfType<Workshop.CogwheelManager>().GameOverEvent += () => wins++;
		var axles = Object.FindObjectsOfType<AxisController>();
		Host.Drag(s.gears[2].transform.position, Vector3.zero);
		Vector3 dropped = s.gears[2].transform.position;
		Host.StepSeconds(1f);
		Assert.InRange((s.gears[2].transform.position - dropped).magnitude, 1.9f, 2.1f);
		Host.StepSeconds(2f);
		foreach (var gear in s.gears)
			WorkshopScene.Move(gear, axles.First(a => a.GetColour() == gear.colour).transform.position, 5, 0.1f);
		Assert.All(axles, a => Assert.True(a.ActiveCogwheel.speed > 0));
		Host.StepSeconds(2.5f);
		Assert.Equal(1, wins);
	}
}
