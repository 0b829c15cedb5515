using System.Collections.Generic;
using System.Linq;
using OBTAVEL;
using UnityEngine;
using Xunit;

public class RoadTests
{
	static GameObject First(string name) => RoadScene.Obstacles().Where(o => o.name.StartsWith(name)).OrderBy(o => o.transform.position.x).FirstOrDefault();
	static bool Splashed(GameObject o) => Object.FindObjectsOfType<ParticleSystem>().Any(p => p.name == "Splash(Clone)" && p.transform.position.y == o.transform.position.y
		&& Mathf.Abs(p.transform.position.x - o.transform.position.x) < 0.5f);

	// Job 30: the child's finger steers the vehicle from lane to lane past the obstacles for 10 s, and into a puddle,
	// which splashes and stays on the road; nothing stops the timer.
	[Fact]
	public void SteeringDodgesObstaclesAndSplashesThroughPuddles()
	{
		var s = RoadScene.Load(Levels.LevelHarvester);
		Assert.IsType<HarvesterRoad>(s.Vehicle);
		float start = Time.time, fill = s.level.timer.fillAmount;
		var lanes = new HashSet<float>();
		GameObject puddle = null;
		bool splashed = false;
		Assert.True(s.Drive(() =>
		{
			lanes.Add(Mathf.Round(s.Vehicle.transform.position.y * 2));
			if (puddle == null) puddle = First("Puddle");
			splashed |= puddle != null && Splashed(puddle);
			return splashed && Time.time - start > 10;
		}, 27f, "Puddle"));
		Assert.True(lanes.Count > 1);
		Assert.Equal(fill + (Time.time - start) / 30, s.level.timer.fillAmount, 0.01);
	}

	// Job 30: a hole breaks a wheel: the vehicle pulls over, the road clears and the timer stops; three pumps are
	// not enough, the fourth sends it back to its lane, and the timer and the obstacles go on.
	[Fact]
	public void HoleBreaksAWheelAndFourPumpsFixIt()
	{
		var s = RoadScene.Load(Levels.LevelHarvester);
		Assert.True(s.Drive(() => s.pump.gameObject.activeSelf, 30f, "Hole"));
		Transform vehicle = s.Vehicle.transform;
		float fill = s.level.timer.fillAmount;
		Assert.Equal(0.12f, vehicle.position.y, 1);
		Assert.Empty(RoadScene.Obstacles());
		for (int i = 0; i < 3; i++) Host.Tap(s.pump.transform.position);
		Host.StepSeconds(2f);
		Assert.True(s.pump.gameObject.activeSelf);
		Assert.Equal(fill, s.level.timer.fillAmount);
		Host.Tap(s.pump.transform.position);
		Assert.False(s.pump.gameObject.activeSelf);
		Host.StepSeconds(2f);
		Assert.Equal(-2.5f, vehicle.position.y, 1);
		Assert.True(s.level.timer.fillAmount > fill);
		Assert.NotEmpty(RoadScene.Obstacles());
	}

	// Job 30: a car hit stops the road; Martin walks to the car and the Workshop loads with the road's state saved.
	// Back from the workshop, the road stands as it was (timer, the car of that colour); Martin sends the car off,
	// the vehicle drives again and the level ends when the rest of the 30 s has run.
	[Fact]
	public void CarHitGoesToTheWorkshopAndTheRoadResumesOnReturn()
	{
		var s = RoadScene.Load(Levels.LevelHarvester);
		Assert.True(s.Drive(() => s.level.GottenCarPos != null, 30f, "Car"));
		string car = s.level.GottenCarPos.parent.name;
		float fill = s.level.timer.fillAmount;
		Assert.True(StartScenes.StepUntilScene(Scenes.Workshop.ToString(), 20f));
		var saved = MainRoadAndWorkshopController.Instance;
		Assert.True(saved.firstRoatPlay);
		Assert.Equal(fill, saved.time);
		Assert.Equal(car.Split('_')[1], saved.carColourCollision);

		Host.StepSeconds(2f);
		SceneLoader.SwitchToScene(Scenes.Level_Road); // the workshop's game over (issue 23)
		Assert.True(StartScenes.StepUntilScene(Scenes.Level_Road.ToString(), 3f));
		Host.Step();
		Assert.Equal(fill, s.level.timer.fillAmount);
		var standing = GameObject.Find(car);
		Assert.Equal(new Vector3(0, -3, 0), standing.transform.position);
		Assert.False(standing.GetComponent<Collider2D>().enabled);
		Host.StepSeconds(7f);
		Assert.False(saved.firstRoatPlay);
		Assert.True(standing.transform.position.x < -1);
		float resumed = Time.time;
		Assert.True(s.Drive(() => StartScenes.Scene == Scenes.Level_Harvrester.ToString(), 40f));
		Assert.InRange(Time.time - resumed, (1 - fill) * 30 + 4, (1 - fill) * 30 + 5);
	}

	// Job 30: when the 30 s run out the vehicle drives off and the level's next scene loads.
	[Fact]
	public void TimeUpLoadsTheLevelsNextScene()
	{
		var s = RoadScene.Load(Levels.LevelHarvester);
		float start = Time.time;
		Assert.True(s.Drive(() => StartScenes.Scene == Scenes.Level_Harvrester.ToString(), 40f));
		Assert.InRange(Time.time - start, 34f, 35f);
	}

	// An arrow on the road speeds it up while the vehicle drives over it.
	[Fact]
	public void ArrowSpeedsTheRoadUpWhileTheVehicleIsOnIt()
	{
		var s = RoadScene.Load(Levels.LevelHarvester);
		Assert.True(s.Drive(() => s.level.background.GetSpeed() == 15, 25f, "Arow"));
		Assert.True(s.Drive(() => s.level.background.GetSpeed() == 8, 1f));
	}

	// A parallax layer moves by the road's speed times its parallax, whatever its offset from the camera, forward
	// and, on a background set to go back, backward.
	[Fact]
	public void ParallaxLayerMovesBySpeedTimesParallax()
	{
		var s = RoadScene.Load(Levels.LevelHarvester);
		float x = s.hills.BackgroundGroup.position.x;
		Host.StepSeconds(1f);
		Assert.Equal(x - 8 * 0.5f, s.hills.BackgroundGroup.position.x, 1);
		s.level.background.goBack = true;
		Host.StepSeconds(1f);
		Assert.Equal(x, s.hills.BackgroundGroup.position.x, 1);
	}
}
