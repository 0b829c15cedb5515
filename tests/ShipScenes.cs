using System;
using System.Reflection;
using OBTAVEL;
using Spine.Unity;
using UnityEngine;

// The parting, welding and painting scenes' objects as the scenes hold them, built as each scene loads, and where
// the child presses. The art is blank: each texture holds only the alpha shape that the code reads.
static class Ship
{
	public const string Parting = "Level_shipment_parting", Welding = "Level_Welding", Painting = "Level_Painting";
	public const int Parts = 5;

	// The player has pressed Play for the age in the menu; from the map the level's first scene loads.
	public static void Start(int age, string scene = Parting)
	{
		StartScenes.PlayTo(scene, age, null, () =>
		{
			StartScenes.Fill(Parting, FillParting);
			StartScenes.Fill(Welding, FillWelding);
			StartScenes.Fill(Painting, FillPainting);
		});
	}

	public static GameObject Find(string name) => GameObject.Find(name);

	// One stroke of the held pointer through points, a few frames from each to the next.
	public static void Stroke(int frames, params Vector2[] points)
	{
		Host.PointerDown(points[0]);
		Host.Step();
		for (int i = 1; i < points.Length; i++)
			for (int f = 1; f <= frames; f++)
			{
				Host.PointerMove(Vector2.Lerp(points[i - 1], points[i], (float)f / frames));
				Host.Step();
			}
		Host.PointerUp();
		Host.Step();
	}

	// Parting: the corners of part i's outline (a square ring), in order, from the lower left.
	public static Vector2[] Outline(int part) => Outline(Find("Part_" + part).transform.position);

	// Parting: a plate at its place in the level, five parts cut in it (each outlined by a ring), the grinder, the
	// ship with a place for each part. The plate slides in from the left to here.
	static void FillParting()
	{
		StartScenes.Camera();
		var controller = Add<PartingController>("PartingController");
		var plate = Add<SpriteRenderer>("MetalPlate", null, -6.18f, -1.15f).transform;
		var grinder = Point("Grinder", -8, 3);
		Point("Spark", -8, 3, grinder.transform).SetActive(false);
		var skeleton = Add<SkeletonAnimation>("GrinderSkeleton", grinder.transform, -8, 3);
		var ship = Point("Ship", 4, 2.5f).transform;
		var hint = Add<LevelPartingFinger>("FingerHint");
		var paths = new Transform[Parts + 1][];
		for (int i = 1; i <= Parts; i++)
		{
			var part = Add<LevelParting.Parting>("Part_" + i, plate, -6 + 2.5f * i, -2.5f);
			part.gameObject.AddComponent<SpriteRenderer>().sprite = Sprite(Texture(32, 32, (x, y) => true));
			part.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
			part.m_Border = Add<SpriteRenderer>("Border", part.transform, -6 + 2.5f * i, -2.5f).gameObject;
			part.m_Border.GetComponent<SpriteRenderer>().sprite = Sprite(Texture(32, 32, (x, y) => Math.Max(Math.Abs(2 * x - 31), Math.Abs(2 * y - 31)) is >= 21 and <= 23));
			part._slisedPart = Point("Ship_part_" + i, -6 + 2.5f * i, -2.5f, plate, "Ground");
			part._slisedPart.SetActive(false);
			part._shipParts = ship.gameObject;
			Point("Ship_part_" + i + "_place", 2.5f + i, 2.5f + i % 2, ship).SetActive(false);
			(part.m_Grinder, part.GrinderAnimation) = (grinder, skeleton);
			Set(part, "_partingController", controller);
			paths[i] = Array.ConvertAll(Outline(part.transform.position), p => Point("HintPoint", p.x, p.y, hint.transform).transform);
		}
		(hint.arrayOctagon, hint.arrayHexagon, hint.arraySquare, hint.arrayTriangle, hint.arrayRectangle) = (paths[1], paths[2], paths[3], paths[4], paths[5]);
		hint.gameObject.SetActive(false);
		Set(controller, "_metalPlate", plate);
		Set(controller, "gmFingerHint", hint.gameObject);
	}

	static Vector2[] Outline(Vector2 c) =>
		new[] { c + new Vector2(-.69f, -.69f), c + new Vector2(.69f, -.69f), c + new Vector2(.69f, .69f), c + new Vector2(-.69f, .69f), c + new Vector2(-.69f, -.69f) };

	// Welding: the parts on the floor, each tagged Ground with its highlight; the holes on the ship, their sprites
	// hidden; the machine whose clips last 1 s; the sting with its fire (0) and the carried part (1).
	static void FillWelding()
	{
		StartScenes.Camera();
		var welding = Add<WeldingController>("WeldingController");
		var parts = Point("Parts", 0, 0).transform;
		var holes = Point("Holes", 0, 0).transform;
		for (int i = 1; i <= Parts; i++)
		{
			var part = Point("Part_" + i, -7.5f + 2.5f * i, -3.5f, parts, "Ground");
			part.AddComponent<SpriteRenderer>();
			part.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
			Point("Light", -7.5f + 2.5f * i, -3.5f, part.transform).SetActive(false);
			var hole = Add<SpriteRenderer>("Hole_" + i, holes, 7.5f - 2.5f * i, 1.5f);
			hole.enabled = false;
			hole.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
		}
		var sting = Point("Sting", 0, 3).transform;
		Point("Fire", 0, 3, sting).SetActive(false);
		Point("Part", 0, 3, sting).SetActive(false);
		var machine = Add<Animator>("WeldingMachine");
		machine.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new AnimationClip[4 * Parts] };
		for (int i = 0; i < 4 * Parts; i++)
			machine.runtimeAnimatorController.animationClips[i] = new AnimationClip { name = "s" + (i / 4 + 1) + "_" + "abcd"[i % 4], length = 1 };
		var hint = Add<LevelWeldingFinger>("FingerHint").gameObject;
		hint.SetActive(false);
		Set(welding, "_shipParts", parts);
		Set(welding, "_shipHoles", holes);
		Set(welding, "_weldingSting", sting);
		Set(welding, "_weldingMachineAnimator", machine);
		Set(welding, "gmFingerHint", hint);
	}

	// Painting: the floor before the workshop's gate (80 by 40 pixels, 8 by 4 units), the spray with its nozzle, the
	// score panel.
	static void FillPainting()
	{
		StartScenes.Camera();
		ScorePanelScene.Build(2, 2);
		var painting = Add<PaintingController>("PaintingController");
		var floor = Add<PaintingTexture>("Floor", null, 4, -2);
		floor.gameObject.AddComponent<SpriteRenderer>().sprite = Sprite(Texture(80, 40, (x, y) => true));
		floor.transform.localScale = new Vector3(10, 10, 1);
		Set(floor, "_radius", 6);
		Set(floor, "_paintColor", Color.red);
		Set(floor, "_percent", 0.9f);
		Set(floor, "_timeFade", 1f);
		var spray = Add<Animator>("Spray", null, 4, 1).transform;
		var hint = Add<LevelPaintingFinger>("FingerHint");
		hint.array = new[] { Point("From", 1, -1, hint.transform).transform, Point("To", 7, -3, hint.transform).transform };
		hint.gameObject.SetActive(false);
		Set(painting, "_spray", spray);
		Set(painting, "_pointToDraw", Point("Nozzle", 4, 1, spray).transform);
		Set(painting, "_texture", floor);
		Set(painting, "gmFingerHint", hint.gameObject);
	}

	// A blank texture: grey where shape holds, clear elsewhere.
	static Texture2D Texture(int width, int height, Func<int, int, bool> shape)
	{
		var texture = new Texture2D(width, height);
		for (int x = 0; x < width; x++)
			for (int y = 0; y < height; y++)
				texture.SetPixel(x, y, shape(x, y) ? new Color(.5f, .5f, .5f, 1) : Color.clear);
		return texture;
	}

	static Sprite Sprite(Texture2D texture) => UnityEngine.Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f));

	static GameObject Point(string name, float x, float y, Transform parent = null, string tag = "Untagged") => Add<Transform>(name, parent, x, y, tag).gameObject;

	static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged") where T : Component
	{
		var go = new GameObject(name) { tag = tag };
		go.transform.SetParent(parent);
		go.transform.position = new Vector3(x, y);
		return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
	}

	// A private field that the scene file sets.
	static void Set(object script, string field, object value) =>
		script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
}
