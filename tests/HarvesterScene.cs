/*
 * Builds the harvester level's objects in code, then plays it the way a child would. Load goes
 * through the menu and map into the level with Build as the scene's setup, and Ready waits out the
 * intro after it. Build fills the level, harvester and score fields, and Load sets age; PlayRound
 * and Plant read them to choose taps (age 2) or drags (other ages). At asserts that each object a
 * tap or drag aims at is on the main camera's screen before the pointer goes there.
 */
using System.Linq;
using Harvester;
using OBTAVEL;
using UnityEngine;
using UnityEngine.UI;

// The harvester level as its scene holds it: the harvester with its grabber, a tree, the road, clouds and background;
// the log carrier, the garbage truck and five seedlings riding with the camera; the buttons' hub, the hints, the score
// panel and the settings saver. The trees, the felled trunk (with its branches) and the stump are prefabs.
class HarvesterScene
{
	public LevelHarvesterController level;
	public HarvesterController harvester;
	public Text score;
	int age;

	// The player picks the age in the menu; the map goes on to the level.
	public static HarvesterScene Load(int age, bool keepPrefs = false) =>
		StartScenes.PlayTo(new HarvesterScene { age = age }, Scenes.Level_Harvrester.ToString(), age, s => s.Build(), keepPrefs: keepPrefs);

	// The level once the first visit's intro is over and the controls answer.
	public static HarvesterScene Ready(int age)
	{
		var s = Load(age);
		Host.StepSeconds(5.5f);
		return s;
	}

	void Build()
	{
		var cam = Add<Camera>("Main Camera", tag: "MainCamera");
		var harv = Add<Rigidbody2D>("Harvester", tag: "Player");
		// A kinematic body is not moved by gravity or collisions, so only the level's code moves
		// the harvester.
		harv.isKinematic = true;
		// The camera follows the harvester, so everything parented to cam below (truck, carrier,
		// gauges, seedlings) travels with it as it drives.
		cam.gameObject.AddComponent<CameraFollow>().followingObject = harv.transform;
		// A 1 by 1 box offset 1.5 right and 0.5 up from the harvester's pivot.
		Box(harv, 1, 1, 1.5f, 0.5f);
		harvester = harv.gameObject.AddComponent<HarvesterController>();
		harvester.animation = harv.gameObject.AddComponent<Animator>();
		// The grabber sits 3 units above the harvester; the tree point below is 1 right and 1.24
		// down from the grabber.
		var grabber = Box(Add<ColliderMovePartOfHervester>("MovablePart", harv, 0, 3), 1, 1);
		harvester.harvesterMovablePart = grabber.gameObject;
		harvester.pointTreeGenerate = Add<Transform>("PointTreeGenerate", grabber, 1, -1.24f);
		harvester.branches = new[] { Add<Transform>("Branches0", grabber).gameObject, Add<Transform>("Branches1", grabber).gameObject };
		harvester.tooths = new[] { Add<SpriteRenderer>("Tooth0", harv), Add<SpriteRenderer>("Tooth1", harv) };
		harvester.sawDust = Add<Transform>("SawDust", harv).gameObject;
		// The branches and the saw dust start hidden.
		foreach (var go in harvester.branches.Append(harvester.sawDust)) go.SetActive(false);

		// The trunk's box is 4 wide and 0.5 high; its bottom and top parts sit 1 unit either side
		// of its pivot.
		var trunk = Box(Add<MainTreeMovableController>("TreeMovable", tag: "MovableTree"), 4, 0.5f);
		trunk.pointCenter = Add<Transform>("pointCenter", trunk, 1).gameObject;
		trunk.trunkBottom = Add<SpriteRenderer>("trunkBottom", trunk, -1).gameObject;
		trunk.trunkTop = Add<SpriteRenderer>("trunkTop", trunk, 1).gameObject;
		foreach (var (x, y) in new[] { (-0.8f, 0.8f), (-0.5f, 1f) })
		{
			var branch = Box(Add<Branch>("Branch", trunk, x, y, "Branch"), 0.5f, 0.5f, trigger: true);
			// Vector3.back moves each branch to z = -1, in front of the trunk.
			branch.transform.localPosition += Vector3.back;
			// Zero gravity keeps the branch bodies from falling off the trunk.
			branch.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
			branch.gameObject.AddComponent<SpriteRenderer>();
		}
		// Prefab registers the trunk with Host and hands back the same object.
		harvester.treePrefab = Prefab(trunk);
		// The stump's 1 by 1 box is offset 0.5 up, so it stands on its pivot.
		var stump = Box(Add<Stump>("Stump", tag: "Stump"), 1, 1, 0, 0.5f);
		stump.gameObject.AddComponent<Animator>().enabled = false;
		stump.gameObject.AddComponent<SpriteRenderer>();
		stump.gameObject.AddComponent<DropObjectResiver>();
		var tree = Box(Add<MainTreeController>("MainTree", tag: "HarvesterTree"), 0.5f, 2, 0, 1, true);
		tree.stumpPrefab = Prefab(stump);
		Prefab(tree);
		// Besides the prefab, a copy is placed at x = 10, ahead of the harvester at the origin.
		Object.Instantiate(tree.gameObject, new Vector3(10, 0), Quaternion.identity);
		// A road 1000 wide, one unit high, two units below the origin.
		Box(Add<RoadController>("Road", null, 0, -2), 1000, 1);

		// The "Pump" tag is what PlayRound's Tagged("Pump") finds when the branches go to the
		// truck.
		var truck = Box(Add<GarbageTruckController>("GarbageTruck", cam, 3, -3, "Pump"), 2, 1.5f);
		truck.animation = truck.gameObject.AddComponent<Animator>();
		truck.indicator = Add<Image>("TruckGauge", cam);
		var carrier = Add<TimberCarierController>("TimberCarier", cam, -5, -3);
		carrier.animation = carrier.gameObject.AddComponent<Animator>();
		carrier.indicator = Add<Image>("CarrierGauge", cam);
		carrier.spritesGroup = new[] { Add<SpriteRenderer>("Log0", carrier), Add<SpriteRenderer>("Log1", carrier) };
		carrier.TempParent = Add<Transform>("Temp").gameObject;
		carrier.CameraParent = cam.gameObject;
		Add<Transform>("PointTrunkDestin", carrier, 0, 0.5f, "PointTrunkDestin");
		Add<Transform>("PointTrunkDestin2", carrier, 0.5f, 0.5f, "PointTrunkDestin2");
		// Five seedlings in a row on the camera at x = 4, 4.8, 5.6, 6.4 and 7.2, y = 3.6;
		// Tagged("Seedling") takes the first shown one.
		for (int i = 0; i < 5; i++)
		{
			var seedling = Box(Add<SpriteRenderer>("Seedling", cam, 4 + 0.8f * i, 3.6f, "Seedling"), 0.5f, 0.5f);
			seedling.gameObject.AddComponent<Seedling>();
			seedling.GetComponent<Collider2D>().enabled = false;
		}

		var clouds = Add<CloudsControler>("Clouds");
		(clouds.Cam, clouds.ActionCamera, clouds.ParentObj, clouds.CloudsCount) = (cam, cam.transform, clouds.transform, 2);
		clouds.CloudPrefabs = new[] { Prefab(Add<SpriteRenderer>("Cloud")) };
		clouds.CloudPrefabs[0].AddComponent<Rigidbody2D>().gravityScale = 0;
		var bg = Add<BGController>("Background");
		bg.pointControl = harv.gameObject;
		// Sprite makes each background a 20 by 10 texture at 1 pixel per unit, so 20 by 10 world
		// units.
		bg.background = Sprite(Add<SpriteRenderer>("BG")).gameObject;
		bg.prefab = Prefab(Add<SpriteRenderer>("BGNext"));
		bg.bgSprites.AddRange(new[] { Sprite(Add<SpriteRenderer>("BG0")), Sprite(Add<SpriteRenderer>("BG1")) });

		level = Add<LevelHarvesterController>("LevelHarvester");
		var trees = level.gameObject.AddComponent<TreeGenerator>();
		// The generator gets the same tree prefab for both of its fields.
		trees.treePrefab = trees.treePrefabFor2Plus = tree.gameObject;
		(level.Harvester, level.clouds) = (harvester, clouds);
		level.gmAutoplay = Add<LevelHarvesterAutoplay>("Autoplay").gameObject;
		level.gmAudioHint = Add<LevelHarvesterAudioHint>("AudioHint").gameObject;
		var finger = Add<LevelHarvesterFinger>("FingerHint");
		finger.array = Enumerable.Range(0, 4).Select(i => Add<Transform>("Point" + i)).ToArray();
		finger.array2 = new[] { Add<Transform>("DragFrom"), Add<Transform>("DragTo") };
		finger.array3 = new[] { Add<Transform>("SeedFrom"), Add<Transform>("SeedTo") };
		level.gmFingerHint = finger.gameObject;
		// The autoplay and both hints start inactive.
		foreach (var go in new[] { level.gmAutoplay, level.gmAudioHint, level.gmFingerHint }) go.SetActive(false);
		(level.shineHarvester, level.shineTimberCarier, level.shineGarbageTruck) = (Add<Animator>("ShineHarv"), Add<Animator>("ShineCarier"), Add<Animator>("ShineTruck"));
		(level.goShineHarv, level.goShineTimbCar, level.goShineGarbTruck) = (level.shineHarvester.gameObject, level.shineTimberCarier.gameObject, level.shineGarbageTruck.gameObject);

		Add<ButtonController>("Buttons").gameObject.AddComponent<ButtonSawController>().sawButtonImage = Add<Image>("SawButton");
		Add<GameSettingsSaver>("Saver");
		score = ScorePanelScene.Build(5, 5).textScore;
	}

	static T Add<T>(string name, Component parent = null, float x = 0, float y = 0, string tag = "Untagged") where T : Component
	{
		var go = new GameObject(name) { tag = tag };
		// A Transform already exists on every GameObject, so for T = Transform the existing one is
		// returned instead of adding a second.
		var c = go.GetComponent<T>() ?? go.AddComponent<T>();
		// With worldPositionStays false, x and y below are local to the parent; with no parent
		// they are world coordinates.
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y);
		return c;
	}

	static T Box<T>(T c, float w, float h, float x = 0, float y = 0, bool trigger = false) where T : Component
	{
		var box = c.gameObject.AddComponent<BoxCollider2D>();
		(box.size, box.offset, box.isTrigger) = (new Vector2(w, h), new Vector2(x, y), trigger);
		return c;
	}

	static SpriteRenderer Sprite(SpriteRenderer r)
	{
		// The texture is 20 by 10 pixels with a centred pivot and 1 pixel per unit.
		r.sprite = UnityEngine.Sprite.Create(new Texture2D(20, 10), new Rect(0, 0, 20, 10), new Vector2(0.5f, 0.5f), 1);
		return r;
	}

	static GameObject Prefab(Component c)
	{
		Host.MakePrefab(c.gameObject);
		return c.gameObject;
	}

	// A child's taps and drags, on what the level shows at the time.
	GameObject Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag).FirstOrDefault(go => go.transform.localScale.x > 0);
	// Where go shows, on the screen.
	static Vector2 At(GameObject go, float x = 0, float y = 0)
	{
		// p is the world point (z dropped) that is returned; only screen is used for the on-screen
		// check.
		Vector2 p = go.transform.position + new Vector3(x, y), screen = Camera.main.WorldToScreenPoint(p);
		Xunit.Assert.True(screen.x >= 0 && screen.x <= Screen.width && screen.y >= 0 && screen.y <= Screen.height, go.name + " is off the screen");
		return p;
	}
	/// <summary>
	/// Taps the sky 5 units right of and 3.8 above the harvester.
	/// </summary>
	public void TapSky() => Host.Tap(At(harvester.gameObject, 5, 3.8f));

	// One seedling's round: drive to a tree (at 5, holding the finger at that part of the screen's width), saw it, move
	// the trunk's two parts, take the branches to the truck and plant.
	public void PlayRound(bool plant = true, float drive = 0.9f)
	{
		if (age == 2)
		{
			TapSky();
			Host.StepSeconds(2.5f);
		}
		else
		{
			// The finger is held at drive's share of the width, 55% up: with drive 0.9 on a 1920
			// wide screen, at x = 1728.
			Host.ScreenPointerDown(new Vector2(Screen.width * drive, Screen.height * 0.55f));
			// Held until the level has a current tree, for at most 20 s, then let go.
			Host.StepUntil(() => level.currentTree != null, 20);
			Host.PointerUp();
			Host.Step();
		}
		// The saw tap lands 1.8 above the current tree's pivot, then 8.5 s pass for the cut.
		Host.Tap(At(level.currentTree, 0, 1.8f));
		Host.StepSeconds(8.5f);
		for (int part = 0; part < 2; part++)
		{
			// Looked up anew each pass, so the second pass takes whichever shown trunk comes first
			// then.
			var trunk = Tagged("MovableTree");
			if (age == 2) Host.Tap(At(trunk, 1.5f));
			else Host.Drag(At(trunk, 1.5f), At(trunk, -1.5f - part), 30);
			Host.StepSeconds(5);
		}
		// At 2 the loop starts at 1, so one branch trip to the truck; other ages make two.
		for (int load = age == 2 ? 1 : 0; load < 2; load++)
		{
			Host.Tap(At(Tagged("Branch")));
			Host.StepSeconds(2);
			Host.Tap(At(Tagged("Pump")));
			Host.StepSeconds(2.5f);
		}
		if (plant) Plant(Tagged("Seedling"), level.currentStump);
	}

	public void Plant(GameObject seedling, GameObject stump)
	{
		if (age == 2)
		{
			Host.Tap(At(seedling));
			// At 2 the seedling is tapped, then a point 0.5 above the stump's pivot.
			Host.Tap(At(stump, 0, 0.5f));
		}
		else Host.Drag(At(seedling), At(stump, 0, 0.5f), 20);
		Host.StepSeconds(1.5f);
	}
}
