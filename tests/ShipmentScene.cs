using OBTAVEL;
using UnityEngine;

// The shipment level as its scene holds it: the crane (cabin, arrow, paw with its claws), five containers in two
// stacks (3 at x -0.305, 2 at x -4.055; children ordered bottom to top, alternating stacks) whose tap collider is off,
// the ship with its tap collider off, the remote (left, right, start) and the hint points over the stacks and the ship; the finger hints.
class ShipmentScene
{
	public ShipmentController level;
	public Transform paw, arrow, containers, ship, shipHint, rightHint, leftHint;
	public GameObject left, right, start;

	// The player picks the age in the menu; the map goes on to the level.
	public static ShipmentScene Load(int age) => StartScenes.PlayTo(new ShipmentScene(), Scenes.Level_Shipment.ToString(), age, s => s.Build());

	void Build()
	{
		StartScenes.Camera();
		var crane = Make("Crane", null, -6, 2);
		Make("Cabin", crane, -6, 2);
		arrow = Make("Arrow", crane, -6, 5);
		paw = Make("Paw", crane, 2, 3);
		foreach (string name in new[] { "Rope", "Hook", "PawLeft", "PawRight" }) Make(name, paw, 2, 3);

		containers = Make("Containers", null, -2, -2);
		Collider(containers, 6, 3);
		float[] xs = { -0.305f, -4.055f };
		for (int i = 0; i < 5; i++)
			Make("Container" + i, containers, xs[i % 2], -3 + i / 2).gameObject.AddComponent<SpriteRenderer>().sprite =
				Sprite.Create(new Texture2D(200, 100), new Rect(0, 0, 200, 100), new Vector2(0.5f, 0.5f));
		(rightHint, leftHint) = (Make("RightStackHint", null, -0.305f, -2), Make("LeftStackHint", null, -4.055f, -2.5f));
		ship = Make("Ship", null, 6, -3);
		Collider(ship, 6, 3);
		shipHint = Make("ShipHint", ship, 6, -2);

		var buttons = Make("Buttons", null, -5.5f, 4);
		left = Button(buttons, "ButtonLeft", -7);
		right = Button(buttons, "ButtonRight", -5.5f);
		start = Button(buttons, "ButtonStart", -4);

		level = Make("ShipmentController").gameObject.AddComponent<ShipmentController>();
		var hints = Make("FingerTutorial").gameObject.AddComponent<ShipmentFingerTutorial>();
		(hints.shipmentController, level.shipmentFingerTutorial) = (level, hints);
		(level.nearestRightContainer, level.nearestLeftContainer, level.shipHintPosition) = (rightHint, leftHint, shipHint);
		foreach (var (field, value) in new (string, object)[] { ("_crane", crane), ("_containers", containers), ("_ship", ship), ("_buttons", buttons.gameObject) })
			typeof(ShipmentController).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(level, value);
	}

	static Transform Make(string name, Transform parent = null, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent);
		go.transform.position = new Vector3(x, y, 0);
		return go.transform;
	}

	static void Collider(Transform t, float w, float h)
	{
		var box = t.gameObject.AddComponent<BoxCollider2D>();
		box.size = new Vector2(w, h);
		box.enabled = false;
	}

	static GameObject Button(Transform buttons, string name, float x)
	{
		var button = Make(name, Make(name + "Holder", buttons, x, 4), x, 4);
		button.gameObject.AddComponent<BoxCollider2D>();
		return button.gameObject;
	}

	// Age 5 holds an arrow until the paw is over x, then presses start; age 2 taps the containers (pick) or the ship.
	// Then the paw goes down, takes or leaves the container and comes back up.
	public void Crane(int age, float x, bool pick)
	{
		if (age == 5)
		{
			Host.PointerDown(x < paw.position.x ? left.transform.position : right.transform.position);
			Host.StepUntil(() => Mathf.Abs(paw.position.x - x) < 0.04f, 10);
			Host.PointerUp();
			Host.Step();
		}
		int held = paw.childCount;
		Host.Tap(age == 5 ? start.transform.position : pick ? containers.position : ship.position);
		Host.StepUntil(() => paw.childCount != held, 4);
		Host.StepUntil(() => paw.position.y >= 3, 2);
		Host.Step(2);
	}
}
