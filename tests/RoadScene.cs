using System;
using System.Linq;
using OBTAVEL;
using RoadLevel;
using UnityEngine;
using UnityEngine.UI;

// The road level as its scene holds it: the five vehicles (hidden until the level picks one) with their pump and
// Martin, the parallax road (its group tagged Road) under hills, four spawn points right of the screen, the obstacle
// and car prefabs (names as ATransport reads them; a car's colour after the "_"), the timer bar in the HUD.
class RoadScene
{
	public static readonly float[] Lanes = { -1, -2, -3, -4 };
	public LevelRoadController level;
	public Pump pump;
	public ParalaxPlan hills;
	public ATransport Vehicle => UnityEngine.Object.FindObjectOfType<ATransport>();

	// The player picks the age in the menu; on the map the level is picked (as MapSkip does) and its icon opens the road;
	// the road's dice are seeded.
	public static RoadScene Load(Levels next, int age = 5)
	{
		return StartScenes.PlayTo(new RoadScene(), Scenes.Level_Road.ToString(), age, s => s.Build(), () =>
		{
			GameController.Instance.level = next;
			UnityEngine.Random.InitState(1);
		});
	}

	void Build()
	{
		var cam = StartScenes.Camera(6f);
		level = Add<LevelRoadController>("LevelRoadController");
		var background = level.background = Add<ParalaxBackground>("Background");
		(background.Cam, background.ActionCamT, background.Movespeed) = (cam, cam.transform, 8f);
		background.Paralaxers = new[] { hills = Plan("Hills", 0.5f, new Vector2(3, 1)), Plan("Road", 1f, Vector2.zero) };
		background.Paralaxers[1].BackgroundGroup.tag = "Road";
		CanvasConstructor.CreateCanvas("HUD", RenderMode.ScreenSpaceOverlay, out RectTransform hud);
		level.timer = CanvasConstructor.AddObject("Timer", hud, out RectTransform bar).AddComponent<Image>();
		level.UIelements = hud.gameObject.AddComponent<HideUIElements>();
		level.UIelements.elementsTohide = new[] { new HiddenElement { element = bar.gameObject, hideDirection = HideDirectionUIElement.Top } };
		level.posesGenerate = Lanes.Select(y => Add<Transform>("Spawn", 12, y)).ToArray();
		var splash = Prefab(Add<ParticleSystem>("Splash").gameObject);
		level.obstaclePrefabs = new[] { Obstacle<Wheel>("Wheel", splash), Obstacle<Puddle>("Puddle", splash), Obstacle<Shield>("Shield", splash), Obstacle<Arow>("Arow", splash), Obstacle<Hole>("Hole", splash) };
		level.obstaclePrefabsCars = new[] { Car<CarRed>("Car_red"), Car<CarBlue>("Car_blue"), Car<CarGreen>("Car_green"), Car<CarYellow>("Car_orange") };
		pump = Add<Pump>("Pump", -6, 1.2f, typeof(Animator), typeof(BoxCollider2D));
		pump.gameObject.SetActive(false);
		var martin = Add<MartinRoad>("Martin", -12, -2, typeof(Animator));
		martin.backDestination = Add<Transform>("MartinHome", -12, -2);
		martin.gameObject.SetActive(false);
		level.harvester = Drives<HarvesterRoad>("Harvester", martin);
		level.bobik = Drives<BobikRoad>("Bobik", martin);
		level.avtokran = Drives<AvtokranRoad>("Avtokran", martin);
		level.garbageTruck = Drives<TruckGazel>("GarbageTruck", martin);
		level.avtovoz = Drives<TruckGazel>("Avtovoz", martin);
		(level.svarka, level.excavator, level.porter) = (Sign("Svarka"), Sign("Excavator"), Sign("Porter"));

		SpriteRenderer Sign(string name)
		{
			var sign = Add<SpriteRenderer>(name, -6, -2.5f);
			sign.transform.SetParent(level.avtovoz.transform);
			sign.enabled = false;
			return sign;
		}
	}

	GameObject Drives<T>(string name, MartinRoad martin) where T : ATransport
	{
		var vehicle = Add<T>(name, -6, -2.5f, typeof(Animator), typeof(Rigidbody2D));
		vehicle.tag = "Player";
		vehicle.GetComponent<Rigidbody2D>().gravityScale = 0;
		vehicle.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2, 0.5f);
		Add<Animator>("Spine", -6, -2.5f).transform.SetParent(vehicle.transform);
		(vehicle.pump, vehicle.Martin, vehicle.pointDestination) = (pump.gameObject, martin.gameObject, Add<Transform>(name + "End", 14, -2.5f));
		vehicle.gameObject.SetActive(false);
		return vehicle.gameObject;
	}

	static GameObject Obstacle<T>(string name, GameObject splash) where T : AObsticle
	{
		var obstacle = Add<T>(name, 0, 0, typeof(SpriteRenderer));
		obstacle.GetComponent<SpriteRenderer>().sprite = Sprite(0.6f, 0.4f);
		obstacle.splashParticle = splash;
		return Prefab(Trigger(obstacle, 0.6f));
	}

	static GameObject Car<T>(string name) where T : AObsticleCar
	{
		var car = Add<T>(name);
		var spine = Add<MeshRenderer>("Spine", 0, 0, typeof(Animator));
		spine.transform.SetParent(car.transform);
		car.particle = Add<Transform>("Smoke").gameObject;
		car.particle.transform.SetParent(car.transform);
		car.posMartinDestination = Add<Transform>("MartinStop", -2, 0);
		car.posMartinDestination.SetParent(car.transform);
		return Prefab(Trigger(car, 2f));
	}

	static GameObject Trigger(Component c, float width)
	{
		var box = c.gameObject.AddComponent<BoxCollider2D>();
		(box.size, box.isTrigger, c.tag) = (new Vector2(width, 0.4f), true, "Obstacle");
		return c.gameObject;
	}

	static GameObject Prefab(GameObject go)
	{
		Host.MakePrefab(go);
		return go;
	}

	// A parallax layer: its group and two tiles 24 wide, placed by the background at the camera plus the offset.
	static ParalaxPlan Plan(string name, float parallax, Vector2 offset)
	{
		var plan = Add<ParalaxPlan>(name);
		(plan.secondPlanParalax, plan.Offset, plan.Sprites) = (parallax, offset, new[] { Sprite(24, 6) });
		plan.BackgroundGroup = Add<Transform>(name + "Group");
		plan.BacksSR = new[] { Add<SpriteRenderer>("Tile0"), Add<SpriteRenderer>("Tile1") };
		plan.BacksT = plan.BacksSR.Select(r => r.transform).ToArray();
		foreach (var t in plan.BacksT) t.SetParent(plan.BackgroundGroup);
		return plan;
	}

	static Sprite Sprite(float w, float h) => UnityEngine.Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2 * h / w), new Vector2(.5f, .5f), 2 / w);

	static T Add<T>(string name, float x = 0, float y = 0, params Type[] more) where T : Component
	{
		var go = new GameObject(name, more);
		go.transform.position = new Vector3(x, y, 0);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	public static GameObject[] Obstacles() => GameObject.FindGameObjectsWithTag("Obstacle").Where(o => o.GetComponent<Collider2D>().enabled).ToArray();

	// The child holds a finger on the road: on the lane of the first obstacle ahead named seek, when nothing nearer
	// lies on the way there, else on the lane that stays clear longest on the way; until done, for at most seconds.
	public bool Drive(Func<bool> done, float seconds, string seek = null)
	{
		for (float end = Time.time + seconds; Time.time < end && !done(); Host.Step())
		{
			var vehicle = Vehicle;
			if (vehicle == null) continue;
			Vector3 at = vehicle.transform.position;
			var ahead = Obstacles().Select(o => (o.name, p: o.transform.position)).Where(o => o.p.x > at.x - 1.6f).ToList();
			float Clear(float y) => ahead.Where(o => Mathf.Abs(o.p.y - y) < 0.5f).Select(o => o.p.x - at.x).DefaultIfEmpty(99).Min();
			float Way(float to) => Lanes.Where(y => (y - at.y) * (y - to) < -0.1f).Append(to).Min(Clear);
			var target = ahead.Where(o => seek != null && o.name.StartsWith(seek)).OrderBy(o => o.p.x).FirstOrDefault();
			float lane = target.name != null && Way(target.p.y) >= target.p.x - at.x ? target.p.y
				: Lanes.OrderByDescending(Way).ThenBy(y => Mathf.Abs(y - at.y)).First();
			Host.PointerDown(new Vector2(0, lane));
		}
		Host.PointerUp();
		Host.Step();
		return done();
	}
}
