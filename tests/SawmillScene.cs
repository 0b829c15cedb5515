using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Builds the sawmill level's objects as its scene holds them, and plays it as a child does.
class SawmillScene
{
	// Each round's boards: a crust and two of the round's shape; the shelves in round order, then the crust shelf.
	public static readonly string[] Shapes = { "square", "octagon", "hexagon", "rectangle", "triangle", "crust" };
	public static readonly Vector2[] ShelfAt = { new(-7.85f, -3.7f), new(-5.2f, -2f), new(-5.2f, -3.7f), new(-7.85f, -2f), new(-7.85f, -0.6f), new(-5.2f, -0.6f) };
	public static readonly Vector2 Left = new(8.7f, 1.1f), Status = new(8.7f, 0.1f), Right = new(8.7f, -0.9f), Beams = new(3, -2.5f);
	public const float GrabClip = 2f;
	public GameObject paw, log, sawmill, shelves;
	public GameObject[] rounds;
	public Text score;

	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float size = 0)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.position = new Vector3(x, y, 0);
		if (size > 0) go.AddComponent<BoxCollider2D>().size = new Vector2(size, size / 2);
		return go;
	}

	// An animator whose controller holds the clip that the trigger of that name enters, of that length.
	static Animator Animated(GameObject go, string clip = null, float length = 0)
	{
		var animator = go.AddComponent<Animator>();
		if (clip != null)
			animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { name = clip, length = length } } };
		return animator;
	}

	// The player picks the age in the menu; the map goes on to the level.
	public static SawmillScene Load(int age)
	{
		return StartScenes.PlayTo(new SawmillScene(), "Level_Sawmill", age, s =>
		{
			var camera = StartScenes.Camera();
			s.score = ScorePanelScene.Build(2f, 3f).textScore;
			var level = Make("SawmilController").AddComponent<SawmilController>();
			void Set(string field, object value) => typeof(SawmilController).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(level, value);
			level.sawmillFingerTutorial = Make("FingerTutorial").AddComponent<SawmillFingerTutorial>();
			level.sawmillFingerTutorial.sawmillController = level;
			level.sawmil = (s.sawmill = Make("Sawmil", null, 0, -1, 2)).transform;
			Set("_mainCameraAnimator", Animated(camera.gameObject, "reset_level", 3f));
			Set("_sawingAnimator", Animated(s.sawmill));
			Set("_sawingBeam", Make("Sawdust", level.sawmil).AddComponent<ParticleSystem>());
			var transporter = Make("Transporter", null, 5, -1);
			Set("_transporterAnimator", Animated(transporter));
			s.log = Make("All_Beam", transporter.transform, 5, -1, 2);
			Set("_pickUpBeamTransporter", s.log);
			Set("_transporterBeamAnimator", Animated(s.log));
			Set("_pickUpBeams", Make("PickUpBeams", null, 5, 2));
			s.paw = Make("MechanicalPaw", null, 3, 2);
			Set("_mechanicalPaw", s.paw);
			Set("_pawAnimator", Animated(s.paw, "pickup_transporter", GrabClip));
			level.controller = new GameObject("Remote", typeof(RectTransform));
			level.controller.transform.position = Status;
			Set("_remoteControlAnimator", Animated(level.controller, "leave", 1.5f));
			Make("Remote_left", level.controller.transform, Left.x, Left.y, 0.8f);
			Set("_remoteStatusAnimator", Animated(Make("Remote_status", level.controller.transform, Status.x, Status.y, 0.8f)));
			Make("Remote_right", level.controller.transform, Right.x, Right.y, 0.8f);
			var beams = Make("Beams", null, Beams.x, Beams.y);
			beams.transform.position += Vector3.back;
			var circle = beams.AddComponent<CircleCollider2D>();
			circle.radius = 1.5f;
			circle.enabled = false;
			Set("_beams", beams);
			s.shelves = Make("Shelves");
			s.rounds = new GameObject[5];
			for (int i = 0; i < 6; i++)
			{
				var shelf = Make("Shelf_" + Shapes[i], s.shelves.transform, ShelfAt[i].x, ShelfAt[i].y, 2.4f);
				for (int j = 0; j < 5; j++)
					Make("Board", shelf.transform).SetActive(false);
				if (i == 5) break;
				s.rounds[i] = Make("Boards" + i, null, Beams.x, Beams.y);
				for (int k = 0; k < 3; k++)
					Make(k == 0 ? "crust" : Shapes[i], Make("Holder", s.rounds[i].transform, 2.2f + k * 0.8f, -3.5f).transform, 2.2f + k * 0.8f, -3.5f, 0.6f)
						.AddComponent<SpriteRenderer>();
				s.rounds[i].SetActive(false);
			}
			Set("_shelves", s.shelves);
			Set("_sawingBeams", s.rounds);
		});
	}

	// The boards shown on shelf i.
	public int OnShelf(int i) => Array.FindAll(shelves.transform.GetChild(i).GetComponentsInChildren<Transform>(), t => t.name == "Board").Length;

	// The first board left in the round's pile.
	public Vector2 Board(int round) => rounds[round].transform.GetChild(0).GetChild(0).position;

	// Age 2: tap the log, then the sawmill once the paw holds it, then the board pile once per board.
	public void Round2()
	{
		Host.Tap(log.transform.position);
		Host.StepSeconds(2.1f + GrabClip);
		Host.Tap(sawmill.transform.position);
		Host.StepSeconds(9.3f + 2.1f);
		for (int k = 0; k < 3; k++)
		{
			Host.Tap(Beams);
			Host.StepSeconds(0.4f);
		}
	}

	// Age 5: hold a remote button until the hologram shows over the log or the sawmill, then press status.
	public void Crane(Vector2 button, Func<bool> there)
	{
		Host.PointerDown(button);
		Host.StepUntil(there, 3);
		Host.PointerUp();
		Host.Step();
		Host.Tap(Status);
		Host.StepSeconds(2.1f);
	}

	// Age 5: grab the log and drop it into the sawmill; the boards come out.
	public void Saw5()
	{
		Crane(Right, () => paw.transform.position.x > 3.6f);
		Crane(Left, () => paw.transform.position.x < 1.25f);
		Host.StepSeconds(8f + 2f);
	}

	// Age 5: then drag each board onto the shelf of its shape, the crust first.
	public void Round5(int round)
	{
		Saw5();
		for (int k = 0; k < 3; k++)
			Host.Drag(Board(round), ShelfAt[k == 0 ? 5 : round]);
		Host.Step();
	}
}
