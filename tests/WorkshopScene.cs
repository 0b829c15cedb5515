using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using OBTAVEL;
using UnityEngine;
using Workshop;

// The Workshop scene as it holds its objects when the road loads it: the director and its black screen, the engine
// bay (six parts, the bin, the parts panel, the fix buttons), the cogwheel and piping panels with their level prefabs,
// the car-repair panel, the duck and the wires, each panel under a parent of its own that starts hidden; the engine
// bay and the duck's car each in the colours of the road's cars.
class WorkshopScene
{
	public static readonly string[] Names = { "motor", "battery", "filter1", "filter2", "water1", "water2" };
	public DetailController[] parts;
	public ChooseDetail[] buttons;
	public CogwheelController[] gears;
	public GameObject fixMotor, fixWire, duck, bin;
	public WireBrokenController[] wires;
	public ParticleSystem stars;
	int axles;

	// Starts the player, picks the age on the menu and goes on to the road, with the visit counts that earlier visits
	// left; there the vehicle hits a car, which saves its colour, and the road switches to the Workshop scene. The
	// cogwheel puzzle has two axles, or three.
	public static WorkshopScene Load(int age, int visit = 0, int brokenPart = 0, int axles = 2)
	{
		var road = RoadScene.Load(Levels.LevelHarvester, age);
		MainRoadAndWorkshopController.Instance.CountWorkshop = visit;
		MainRoadAndWorkshopController.Instance.CountBrokenMotor = brokenPart;
		var s = new WorkshopScene { axles = axles };
		StartScenes.Fill(Scenes.Workshop.ToString(), s.Build);
		if (!road.Drive(() => road.level.GottenCarPos != null, 30f, "Car") || !StartScenes.StepUntilScene(Scenes.Workshop.ToString(), 20f))
			throw new InvalidOperationException("The road did not reach the Workshop.");
		Host.StepSeconds(1.2f);
		return s;
	}

	// Where a child puts a thing: age 2 taps it and it goes by itself, age 5 drags it there.
	public static void Move(Component thing, Vector3 to, int age, float seconds)
	{
		if (age == 2) Host.Tap(thing.transform.position);
		else Host.Drag(thing.transform.position, to);
		Host.StepSeconds(seconds);
	}

	public static int Playing(string sound) => UnityEngine.Object.FindObjectsOfType<AudioSource>().Count(a => a.isPlaying && a.clip.name == sound);

	// The game over leads back to the road, with nothing thrown on the way.
	public static bool BackOnRoad() => StartScenes.StepUntilScene(Scenes.Level_Road.ToString(), 8f)
		&& !Host.Log.Any(line => line.StartsWith("Exception"));

	void Build()
	{
		var cam = StartScenes.Camera();
		var touch = Add<EasyTouch>("EasyTouch", null);
		Add<LevelWorkshopController>("LevelWorkshopController", null);
		stars = Add<ParticleSystem>("Stars", null);
		var black = Add<SpriteRenderer>("BlackScreen", null);
		black.color = Color.black;

		Transform motor = Panel("Motor"), canvas = Add<Transform>("Canvas", motor);
		canvas.localScale = Vector3.one * 0.01f;
		var manager = Add<BrokenMotorManager>("BrokenMotorManager", motor);
		parts = Names.Select((n, i) => Set(Add<DetailController>(n, motor, -5 + 2 * i, 2, typeof(SpriteRenderer)), "detailName", n, "speed", 8f, "cameraMain", cam)).ToArray();
		var panel = Add<PanelController>("Panel", canvas, -410, -900, typeof(RectTransform));
		panel.Vertical = true;
		Set(panel, "panelRectTransform", panel.transform, "yInvisiblePosition", -900f, "yVisiblePosition", -300f, "speed", 1f);
		buttons = Names.Select(n => Add<ChooseDetail>(n, panel.transform, 0, 0, typeof(BoxCollider2D))).ToArray();
		foreach (var b in buttons) { b.DetailID = b.name; b.GetComponent<BoxCollider2D>().size = new Vector2(200, 200); }
		var trash = Set(Add<Trashcan>("Trashcan", motor, 12, -1), "VisiblePosition", Add<Transform>("BinShown", motor, 6, -1), "InvisiblePosition", Add<Transform>("BinHidden", motor, 12, -1));
		trash.speed = 0.5f;
		bin = trash.gameObject;
		fixMotor = Add<SpriteTouchHandler>("FixMotor", motor, -2, -1.5f).gameObject;
		fixWire = Add<SpriteTouchHandler>("FixWire", motor, 2, -1.5f).gameObject;
		var newDetail = Add<NewDetail>("NewDetail", motor, 0, 0, typeof(SpriteRenderer));
		foreach (var go in new[] { fixMotor, fixWire, newDetail.gameObject }) go.SetActive(false);

		Transform cogs = Panel("Cogwheel");
		var cogwheel = Add<CogwheelManager>("CogwheelManager", cogs);
		gears = new[] { ("red", -5f), ("blue", 5f), ("green", 0f) }.Take(axles).Select(g => Gear(cogs, g.Item1, g.Item2)).ToArray();
		var levels = new List<GameObject> { CogwheelLevel(axles) };
		Set(cogwheel, "cameraMain", cam, "levelPosition", cogwheel.transform, "cogwheelsControllers", gears.ToList(), "levelsForTwo", levels, "levelsForFive", levels, "wellDone", stars, "stars", stars);

		Transform pipes = Panel("Piping");
		var piping = Add<PipingManager>("PipingManager", pipes);
		var lamp = Add<Lamp>("Lamp", pipes);
		Set(lamp, "lampTransform", lamp.transform, "spark", stars, "lampAnimator", lamp.gameObject.AddComponent<Animator>());
		Set(piping, "levels", new List<LevelInfo> { PipingLevel() }, "wellDone", stars, "stars", stars, "fon", Add<SpriteRenderer>("Fon", pipes), "lamp", lamp);

		var repairs = Add<CarRepairsManager>("CarRepairsManager", Panel("CarRepairs"));

		Transform duckScene = Panel("DuckScene");
		var ducks = Set(Set(Add<DuckManager>("DuckManager", duckScene), CarColours(duckScene)), "wellDone", stars, "stars", stars, "easyTouch", touch);
		duck = Add<DuckController>("Duck", duckScene, 0, 0, typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D)).gameObject;
		duck.AddComponent<Rigidbody2D>().gravityScale = 0;

		Transform wiresScene = Panel("WiresScene"), level = Add<Transform>("Wires", wiresScene);
		level.gameObject.SetActive(false);
		var particle = new GameObject("Sparkle");
		Host.MakePrefab(particle);
		wires = new[] { "red", "green", "blue" }.SelectMany((c, i) =>
		{
			var whole = Add<WireWholeController>(c, level, 0, 2 - 2 * i, typeof(SpriteRenderer));
			whole.colour = c;
			whole.GetComponent<SpriteRenderer>().enabled = false;
			whole.particlePrefab = particle;
			return new[] { -5, 5 }.Select(x => Add<WireBrokenController>(c, level, x, 2 - 2 * i, typeof(Animator), typeof(SpriteRenderer), typeof(BoxCollider2D)));
		}).ToArray();
		foreach (var w in wires) w.colour = w.name;
		var wiresManager = Set(Add<ColoredWipesManager>("ColoredWipesManager", wiresScene), "levels", new[] { level.gameObject }, "wellDone", stars, "stars", stars);

		Set(Add<GameManager>("GameManager", null), "carRepairsManager", repairs, "cogwheelManager", cogwheel, "pipingManager", piping, "brokenMotorManager", manager,
			"duckManager", ducks, "duckScene", duckScene.gameObject, "blackScreen", black, "coloredWiresManager", wiresManager, "coloredWiresScene", wiresScene.gameObject);
		Set(manager, "smoke", stars, "sparks_rain", stars, "stars", stars, "wellDone", stars, "details", parts, "newDetail", newDetail, "trashcan", trash, "panel", panel,
			"buttons", buttons, "fixMotor", fixMotor.GetComponent<SpriteTouchHandler>(), "fixWire", fixWire.GetComponent<SpriteTouchHandler>(),
			"cog", cogwheel, "piping", piping, "easyTouch", touch);
		Set(manager, CarColours(motor));
	}

	// The car's body and a hood for each colour of the road's cars, in the order that the managers' SetHood reads them;
	// the first hood shown.
	static object[] CarColours(Transform parent)
	{
		string[] colours = { "orange", "blue", "green", "red" };
		var hoods = colours.Select(c => Add<Animator>("Hood_" + c, parent)).ToArray();
		foreach (var hood in hoods.Skip(1)) hood.gameObject.SetActive(false);
		var sprites = colours.Select(c => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(.5f, .5f))).ToArray();
		for (int i = 0; i < colours.Length; i++) sprites[i].name = colours[i];
		return new object[] { "brokenMotorCarColor", Add<SpriteRenderer>("CarBody", parent), "spritesCarColours", sprites, "animsHoods", hoods, "hood", hoods[0] };
	}

	// A loose gear in the tray, named as the axle gears that it can become.
	static CogwheelController Gear(Transform parent, string colour, float x)
	{
		var gear = Add<CogwheelController>(colour + "_1", parent, x, -3.5f, typeof(CircleCollider2D));
		gear.colour = colour;
		return gear;
	}

	// A level prefab: the red drive axle and a blue axle beside it, each holding every gear, hidden until fitted; with
	// three, the blue axle stands further off and a green one, listed last, between the two.
	static GameObject CogwheelLevel(int axles)
	{
		var level = new GameObject("CogwheelLevel");
		level.AddComponent<LevelInfoCogwheel>().axis = new[] { ("red_axis", -2f), ("blue_axis", axles == 2 ? 1.5f : 5f), ("green_axis", 1.5f) }.Take(axles).Select((a, i) =>
		{
			var axle = Add<AxisController>(a.Item1, level.transform, a.Item2, 1, typeof(SpriteRenderer), typeof(CircleCollider2D));
			axle.mainAxis = i == 0;
			return Set(axle, "axisNumber", i + 1, "list", new[] { ("red_1", 24), ("blue_1", 16), ("green_1", 12) }.Take(axles).Select(g =>
			{
				var torque = Add<TorqueScript>(g.Item1, axle.transform, 0, 0, typeof(SpriteRenderer));
				torque.CogQuantity = g.Item2;
				Set(torque, "point", Add<Transform>("point", torque.transform, 1.9f, 0).gameObject);
				torque.gameObject.SetActive(false);
				return torque;
			}).ToList());
		}).ToList();
		Host.MakePrefab(level);
		return level;
	}

	// A level prefab: a straight pipe that rests at 0 degrees and a triangle that rests at 90.
	static LevelInfo PipingLevel()
	{
		var level = new GameObject("PipingLevel").AddComponent<LevelInfo>();
		var splash = new GameObject("Splash");
		Host.MakePrefab(splash);
		level.pipingListControllers = new[] { (PipingType.pipe, -1f, 0f), (PipingType.triangle, 1f, 90f) }.Select(p =>
		{
			var piece = Add<PipingController>(p.Item1.ToString(), level.transform, p.Item2, 0, typeof(SpriteRenderer));
			piece.transform.localRotation = Quaternion.Euler(0, 0, p.Item3);
			piece.splashPrefab = splash;
			Set(piece.gameObject.AddComponent<PipingInfo>(), "type", p.Item1);
			return piece;
		}).ToList();
		level.pipingInfoList = level.pipingListControllers.Select(c => c.GetComponent<PipingInfo>()).ToList();
		Host.MakePrefab(level.gameObject);
		return level;
	}

	static Transform Panel(string name)
	{
		var panel = new GameObject(name);
		panel.SetActive(false);
		return panel.transform;
	}

	static T Add<T>(string name, Transform parent, float x = 0, float y = 0, params Type[] more) where T : Component
	{
		var go = new GameObject(name, more);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	// Sets the fields that the scene's inspector sets, private ones too.
	public static T Set<T>(T c, params object[] fields)
	{
		for (int i = 0; i < fields.Length; i += 2)
			for (Type t = c.GetType(); t != null; t = t.BaseType)
				if (t.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is FieldInfo f)
				{
					f.SetValue(c, fields[i + 1]);
					break;
				}
		return c;
	}
}
