using OBTAVEL.Audio;
using UnityEngine;
using Xunit;
using static GarageScene;

public class GarageTests
{
	// Job 32: the garage greets the child on the first car, its left arrow hidden; a drag let go nearer the second car
	// snaps to it; the right arrow runs on to the last car, where it hides; a tap on that car tells its name and opens
	// its panel, and Play loads its level.
	[Fact]
	public void ScrollToACarOpenItAndPlayItsLevel()
	{
		var s = Load();
		Host.Step();
		Assert.True(AudioControllerBase.IsSoundPlaying("p-116"));
		Assert.False(s.left.activeSelf);
		Assert.True(s.right.activeSelf);

		Host.DragUI(s.cars[0], new Vector2(-0.7f * Spacing, 0));
		Host.StepSeconds(4);
		Assert.InRange(s.content.anchoredPosition.x, -Spacing - 0.5f, -Spacing + 0.5f);
		Assert.Same(s.cars[1], s.scrolling.currentCar);
		Assert.True(s.left.activeSelf && s.right.activeSelf);

		for (int i = 2; i < s.cars.Length; i++)
		{
			Host.ClickUI(s.right);
			Host.StepSeconds(1);
		}
		Assert.Same(s.cars[5], s.scrolling.currentCar);
		Assert.False(s.right.activeSelf);

		Host.ClickUI(s.cars[5]);
		Host.Step();
		Assert.True(AudioControllerBase.IsSoundPlaying("p-122"));
		Host.StepSeconds(2);
		Assert.True(AudioControllerBase.IsSoundPlaying("p-119"));
		Host.StepSeconds(1.1f);
		Assert.Equal(1f, s.panel.localScale.x);
		Host.ClickUI(s.play);
		Assert.True(StartScenes.StepUntilScene("Level_Shipment", 3));
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("Exception"));
	}

	// Job 32: a car tapped during the greeting stops the greeting's lines; only the car's line and the panel's follow.
	[Fact]
	public void ACarTappedDuringTheGreetingStopsIt()
	{
		var s = Load();
		Host.Step();
		Host.ClickUI(s.cars[0]);
		Host.Step();
		Assert.True(AudioControllerBase.IsSoundPlaying("p-125"));
		Assert.False(AudioControllerBase.IsSoundPlaying("p-116"));
		Host.StepSeconds(1.5f);
		Assert.False(AudioControllerBase.IsSoundPlaying("p-117"));
		Host.StepSeconds(1);
		Assert.False(AudioControllerBase.IsSoundPlaying("p-118"));
		Assert.True(AudioControllerBase.IsSoundPlaying("p-119"));
	}

	// Job 32: the panel opens only for the car in the centre; a second tap on that car, Exit, or a drag closes it.
	[Fact]
	public void PanelOpensForTheCentredCarAndClosesOnTapExitOrDrag()
	{
		var s = Load();
		Host.Step();
		void TapAndWait(GameObject car) { Host.ClickUI(car); Host.StepSeconds(3.1f); }
		TapAndWait(s.cars[1]);
		Assert.Equal(0f, s.panel.localScale.x);
		TapAndWait(s.cars[0]);
		Assert.Equal(1f, s.panel.localScale.x);
		TapAndWait(s.cars[0]);
		Assert.Equal(0f, s.panel.localScale.x);

		TapAndWait(s.cars[0]);
		Host.ClickUI(s.exit);
		Host.StepSeconds(1.1f);
		Assert.Equal(0f, s.panel.localScale.x);

		TapAndWait(s.cars[0]);
		Host.DragUI(s.cars[0], new Vector2(-0.2f * Spacing, 0));
		Host.StepSeconds(1.1f);
		Assert.Equal(0f, s.panel.localScale.x);
		Assert.Same(s.cars[0], s.scrolling.currentCar);
	}
}
