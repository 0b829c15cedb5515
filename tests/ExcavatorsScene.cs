using System;
using System.Collections.Generic;
using OBTAVEL;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Builds the excavators levels' objects as their scenes hold them, and plays them as a child does.
class ExcavatorsScene
{
	public LevelExcavatorsControllerPartTwo level;
	public Excavators.LevelExcavatorsController partOne;
	public GameObject excavator;
	public Image gauge;
	public Text score;

	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		go.transform.SetParent(parent, false);
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	static GameObject Prefab(GameObject go)
	{
		Host.MakePrefab(go);
		return go;
	}

	// The player starts, picks the age in the menu and goes on to the map; the map sends it to the level, whose scene
	// holds what build makes.
	static ExcavatorsScene Play(Scenes scene, int age, bool restart, Action<ExcavatorsScene> build)
	{
		return StartScenes.PlayTo(new ExcavatorsScene(), scene.ToString(), age, s =>
		{
			StartScenes.Camera();
			build(s);
		}, keepPrefs: restart);
	}

	// A clod of soil: a falling body tagged Ground.
	static GameObject Clod()
	{
		var clod = Make("GroundFall", tag: "Ground");
		clod.AddComponent<Rigidbody2D>();
		clod.AddComponent<CircleCollider2D>().radius = 0.3f;
		return Prefab(clod);
	}

	static GameObject Excavator(float x)
	{
		var go = Make("Excavator", null, x, 3);
		go.AddComponent<Animator>();
		go.AddComponent<MeshRenderer>();
		var excavator = go.AddComponent<ExcavatorController>();
		excavator.groundSmoke = Make("GroundSmoke", go.transform, x, 2);
		excavator.smoke = Make("Smoke", go.transform, x, 2);
		excavator.groundSmoke.SetActive(false);
		excavator.smoke.SetActive(false);
		excavator.dust = Make("Dust", go.transform, x, 3);
		excavator.posGenerateGround = Make("PosGenerateGround", go.transform, x, 2).transform;
		return go;
	}

	static Button Button(string name, Transform canvas, float x, UnityAction press)
	{
		var button = Make(name, canvas, x, -4).AddComponent<Button>();
		button.gameObject.AddComponent<Image>();
		button.onClick.AddListener(button.gameObject.AddComponent<AudioButtonExcavators>().Click);
		button.onClick.AddListener(press);
		return button;
	}

	static GameObject Car<T>(string name, bool bed) where T : ACarExcavators
	{
		var go = Make(name);
		var car = go.AddComponent<T>();
		car.animation = go.AddComponent<Animator>();
		car.particleGroundPrefab = Prefab(Make("ParticleGround"));
		var box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(3, 1);
		box.offset = new Vector2(0, 0.5f);
		box.isTrigger = bed;
		if (car is GarbageTruckExcavatorsControllerPartTwo truck)
			truck.sprite = Make("Load", go.transform);
		return Prefab(go);
	}

	static GameObject Buldoser()
	{
		var go = Make("Buldoser");
		var buldoser = go.AddComponent<BuldoserControler>();
		buldoser.particle = Make("Dust", go.transform);
		buldoser.particle.SetActive(false);
		go.AddComponent<Rigidbody2D>().gravityScale = 0;
		go.AddComponent<BoxCollider2D>().size = new Vector2(3, 2);
		return Prefab(go);
	}

	// Part one: three excavators over the road, the truck that the child steers below them, its gauge.
	public static ExcavatorsScene PartOne(int age)
	{
		return Play(Scenes.Level_Excavators, age, false, s =>
		{
			var level = s.partOne = Make("LevelController").AddComponent<Excavators.LevelExcavatorsController>();
			level.groundFallPrefab = Clod();
			level.parent = Make("Grounds").transform;
			level.excavators = new List<GameObject> { Excavator(-5), Excavator(0), Excavator(5) };
			var go = Make("GarbageTruck", null, 0, -2);
			go.AddComponent<Rigidbody2D>().isKinematic = true;
			var bed = go.AddComponent<BoxCollider2D>();
			bed.size = new Vector2(3, 1);
			bed.offset = new Vector2(0, 0.5f);
			bed.isTrigger = true;
			var truck = go.AddComponent<CarbageTruckExcavatorsController>();
			Make("Body", go.transform).AddComponent<Animator>();
			truck.sprite = Make("Load", go.transform);
			truck.smokeSmall = Make("Smoke", go.transform).AddComponent<ParticleSystem>();
			truck.particleGroundPrefab = Prefab(Make("ParticleGround"));
			s.gauge = truck.indicator = Make("Indicator", Make("Canvas").AddComponent<Canvas>().transform).AddComponent<Image>();
			s.gauge.fillAmount = 0;
			level.gmFingerHint = Make("FingerHint");
			level.gmFingerHint.AddComponent<LevelExcavatorsFinger>().array = new[] { Make("From", null, 5, -2).transform, Make("To", null, -5, -2).transform };
			level.gmFingerHint.SetActive(false);
		});
	}

	// Part two: one excavator over the road, trucks coming from the right, the take and drop buttons, the gauge.
	public static ExcavatorsScene PartTwo(int age, bool restart = false)
	{
		return Play(Scenes.Level_ExcavatorsPartTwo, age, restart, s =>
		{
			s.score = ScorePanelScene.Build(2, 2).textScore;
			s.excavator = Excavator(0);
			var excavator = s.excavator.GetComponent<ExcavatorController>();
			Make("PointStop", null, 0, -2, "PointStop");
			Make("PointTrunkDestin", null, -8, -2, "PointTrunkDestin");
			Make("PointTreeGenerate", null, 13, -2, "PointTreeGenerate");
			var road = Make("Road", null, 0, -3.1f).AddComponent<RoadExcavatorsController>();
			road.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(40, 1);
			road.heapPrefab = Make("Heap", tag: "Obstacle");
			road.heapPrefab.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
			Prefab(road.heapPrefab);
			road.particleGroundSmokePrefab = Prefab(Make("GroundSmoke"));

			var level = s.level = Make("LevelController").AddComponent<LevelExcavatorsControllerPartTwo>();
			level.groundFallPrefab = Clod();
			level.CarPrefabs = new[] { Car<GarbageTruckExcavatorsControllerPartTwo>("GarbageTruck", true), Car<EmptyCarControllerPartTwo>("EmptyCar", false) };
			level.CarTutorialPrefab = Car<GarbageTruckTutorial>("GarbageTruckTutorial", true);
			level.BuldoserPrefab = Buldoser();
			level.parent = Make("Grounds").transform;
			level.posGenerateCar = Make("PosGenerateCar", null, 11, -2).transform;
			var canvas = Make("Canvas").AddComponent<Canvas>().transform;
			s.gauge = level.indicator = Make("Indicator", canvas).AddComponent<Image>();
			s.gauge.fillAmount = 0;
			level.btnTake = Button("Take", canvas, -6, excavator.Take);
			level.btnDrop = Button("Drop", canvas, 6, excavator.DropStart);
			level.btnDrop.interactable = false;
			level.array = new[] { level.btnTake.transform, level.btnDrop.transform };
			level.gmFingerHint = Make("FingerHint");
			level.gmFingerHint.AddComponent<LevelExcavatorsPartTwoFinger>().array = level.array;
			level.gmFingerHint.SetActive(false);
		});
	}

	public static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();

	public static bool CarNear(float from, float to) =>
		Array.Exists(All<ACarExcavators>(), car => car.transform.position.x > from && car.transform.position.x < to);

	// The child presses take when it can; the Take clip raises DustActivate.
	public void Take()
	{
		Host.StepUntil(() => level.btnTake.interactable, 20);
		Host.ClickUI(level.btnTake.gameObject);
		Host.AnimationEvent(excavator, "DustActivate");
	}

	// The child presses drop; the Drop clip raises Drop, and the clod falls.
	public void Drop()
	{
		Host.ClickUI(level.btnDrop.gameObject);
		Host.AnimationEvent(excavator, "Drop");
		Host.StepSeconds(1.2f);
	}

	// Part one: an excavator's Take clip plays on its trigger and raises DustActivate, then DropStart at its end; the
	// Drop clip raises Drop. Meanwhile the child holds the truck under that excavator until the soil has fallen.
	public void Catch()
	{
		GameObject busy = null;
		Host.StepUntil(() => (busy = partOne.excavators.Find(e => e.GetComponent<Animator>().GetBool("Take"))) != null, 10);
		busy.GetComponent<Animator>().ResetTrigger("Take");
		Host.AnimationEvent(busy, "DustActivate");
		Host.PointerDown(new Vector2(busy.transform.position.x, -2));
		Host.StepSeconds(1.7f);
		Host.AnimationEvent(busy, "DropStart");
		Host.AnimationEvent(busy, "Drop");
		Host.StepSeconds(1.2f);
		Host.PointerUp();
		Host.Step();
	}

	// Take, wait for a truck to stop under the excavator, drop into it.
	public void Load()
	{
		Take();
		Host.StepUntil(() => level.btnDrop.interactable &&
			Array.Exists(All<GarbageTruckExcavatorsControllerPartTwo>(), t => Math.Abs(t.transform.position.x) < 0.3f), 60);
		Drop();
	}
}
