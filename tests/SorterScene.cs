using System.Linq;
using System.Reflection;
using Sorter;
using UnityEngine;
using UnityEngine.UI;

// Builds the sorter level's objects as its scene holds them (belt parts hidden until they come: three bolts, three
// gears, one of each other kind; the Bolt box open on the left and the Gear box on the right), and plays it as a child does.
class SorterScene
{
	static readonly string[] kinds = { "Bolt", "External", "Screws", "Gear", "Shim", "Pipe" };
	public Transform belt, leftBar, rightBar;
	public GameObject[] boxes;
	public Text clock;
	public LevelStatisticsPanel score;
	int age;

	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y);
		return go;
	}

	static void Set(object script, string field, object value) =>
		script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);

	static Transform Bar(Transform scale, string side, float x)
	{
		var bar = Make("Scale", Make(side, scale, x, 3).transform).transform;
		bar.localScale = new Vector3(1, 0, 1);
		return bar;
	}

	// The player picks the age in the menu; the map goes on to the level, whose objects are built as it loads.
	public static SorterScene Load(int age, int seed)
	{
		return StartScenes.PlayTo(new SorterScene { age = age }, "Level_Sorter", age, s =>
		{
			StartScenes.Camera();
			s.score = ScorePanelScene.Build(1f, 1f);
			var sorter = Make("SorterController").AddComponent<SorterController>();
			Set(sorter, "_pawAnimator", Make("Paw", null, 0, 3).AddComponent<Animator>());
			s.belt = Make("TransporterFasteners").transform;
			foreach (string kind in kinds)
				for (int i = 0; i < (kind == "Bolt" || kind == "Gear" ? 3 : 1); i++)
				{
					var part = Make(i == 0 ? kind : kind + " (" + i + ")", s.belt);
					part.tag = "Ground";
					part.AddComponent<SpriteRenderer>().sortingOrder = 5;
					part.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
					part.SetActive(false);
				}
			Set(sorter, "_transporterFasteners", s.belt.gameObject);
			var scale = Make("FillingBoxScale").transform;
			(s.leftBar, s.rightBar) = (Bar(scale, "Left", -6), Bar(scale, "Right", 6));
			Set(sorter, "_fillingBoxScale", scale.gameObject);
			Transform left = Make("BoxesLeft", null, -6, -3).transform, right = Make("BoxesRight", null, 6, -3).transform;
			s.boxes = kinds.Select((kind, i) => Make(kind, i < 3 ? left : right)).ToArray();
			foreach (var box in s.boxes) box.SetActive(box.name == "Bolt" || box.name == "Gear");
			Set(sorter, "_boxObjects", s.boxes);
			var clock = Make("Clock", null, 0, 4);
			s.clock = Make("Text", clock.transform).AddComponent<Text>();
			Set(sorter, "_clock", clock);
			var hint = Make("FingerHint");
			hint.AddComponent<LevelSorterFinger>();
			hint.SetActive(false);
			Set(sorter, "gmFingerHint", hint);
		}, () => Random.InitState(seed));
	}

	public Collider2D[] Parts => belt.GetComponentsInChildren<Collider2D>().Where(c => c.enabled).ToArray();

	// The open box a part goes to: -1 left, 1 right, 0 none.
	public int Side(Component part)
	{
		var box = boxes.FirstOrDefault(b => b.activeSelf && part.name.StartsWith(b.name));
		return box == null ? 0 : box.transform.parent.name == "BoxesLeft" ? -1 : 1;
	}

	// The child taps (age 2) or swipes (age 5) a part towards side (-1 left, 1 right, 0 down), where it is in view.
	public void Send(Component part, int side)
	{
		Vector2 at = part.transform.position;
		if (age == 2) Host.Tap(at);
		else Host.Drag(at, at + (side == 0 ? Vector2.down * 1.5f : Vector2.right * side), 5);
	}

	// A part that choose picks, where the child can touch it, or null.
	public Collider2D InView(System.Func<Collider2D, bool> choose) =>
		Parts.FirstOrDefault(p => choose(p) && Physics2D.OverlapPoint(p.transform.position) == p);

	// For up to seconds, until done, the child sends each part that comes into view and that side gives a side for.
	public void Sort(System.Func<Collider2D, int?> side, System.Func<bool> done, float seconds)
	{
		float end = Time.time + seconds;
		while (!done() && Time.time < end)
			if (InView(p => side(p) != null) is Collider2D part) Send(part, side(part).Value);
			else Host.Step();
	}

	public Collider2D Next(System.Func<Collider2D, bool> choose)
	{
		Host.StepUntil(() => InView(choose) != null, 30);
		return InView(choose);
	}

	public bool Scored => score.panel.activeSelf;
}
