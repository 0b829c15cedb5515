/*
 * Builds the four warehouse scenes' objects by registering one builder per scene with StartScenes,
 * so each builder runs whenever its scene loads and wires a fresh set of objects into that scene's
 * main script, often through private fields set by reflection. Start takes the player through the
 * menu to the map and only then registers the builders and seeds Random. Position helpers such as
 * RowButton and Good give tests the points to tap, and ListedOnRow, Slot and Ticked read the
 * round's goods list and the panel's ticks.
 */
using System.Collections.Generic;
using System.Reflection;
using OBTAVEL;
using UnityEngine;
using UnityEngine.UI;

// The warehouse scenes' objects as the scenes hold them, built as each scene loads: the intro list (with the
// round's persistent settings), the rows, the loader and the finish list. Where the child presses is below.
static class Warehouse
{
	public const string Intro = "SC0_INTRO_LIST", Rows = "SC2_LV1_STORAGE_ROWS", Loader = "SC1_LV2_STORAGE_LOADER", Finish = "SC3_FINISH_LIST";

	// The player has started and pressed Play for the age in the menu; from the map the warehouse's first scene
	// loads. The seed fixes the round's random goods list.
	public static void Start(int age, int seed, string scene = Intro)
	{
		// The build argument is null because all four scenes are filled in the map callback below,
		// which runs after ToMap's reset. That matters because Host.Reset clears the registered
		// builders, so filling them any earlier would lose them.
		StartScenes.PlayTo(scene, age, null, () =>
		{
			StartScenes.Fill(Intro, FillIntro);
			StartScenes.Fill(Rows, FillRows);
			StartScenes.Fill(Loader, FillLoader);
			StartScenes.Fill(Finish, FillFinish);
			// Seeding here, before the warehouse scene loads, fixes the random goods list that the
			// round later draws.
			Random.InitState(seed);
		});
	}

	// Rows: a row's button.
	public static Vector2 RowButton(int row) => new Vector2(-7 + 2 * row, -4);
	// Loader: a good's slot (0-7 the top shelf, 8-15 the bottom one), the arrow panel's buttons, the truck button.
	public static Vector2 Good(int slot) => LoaderMainScript.Inst.objGoodsButton[slot].transform.position;
	/// <summary>
	/// Looks up by object name, so the name must be unique among the loaded objects.
	/// </summary>
	public static Vector2 Button(string name) => GameObject.Find(name).transform.position;
	// The list's goods ("row-slot") on the chosen row, by their place in the list, and a good's slot.
	public static List<int> ListedOnRow()
	{
		var listed = new List<int>();
		for (int i = 0; i < MainGameSetting.Inst.globalList.Count; i++)
			if (MainGameSetting.Inst.globalList[i][0] - '0' == MainDynamicSetting.Inst.chooseRow) listed.Add(i);
		return listed;
	}
	/// <summary>
	/// Skips the row digit and the dash, so "3-12" gives slot 12. This relies on the row taking a
	/// single digit.
	/// </summary>
	public static int Slot(int listed) => int.Parse(MainGameSetting.Inst.globalList[listed].Substring(2));
	/// <summary>
	/// Child 0 is the hidden Tick image that Panel puts under each icon prefab.
	/// </summary>
	public static bool Ticked(int index) => PanelGoods.Inst.imgListPanelGoods[index].transform.GetChild(0).gameObject.activeSelf;

	static void FillIntro()
	{
		Add<MainGameSetting>("MainGameSetting");
		var intro = Add<IN_MainScript>("IN_MainScript");
		(intro.animTruckList, intro.animList, intro.animBobikList) = (Add<Animator>("Truck"), Add<Animator>("List"), Add<Animator>("Bobik"));
		(intro.objTruck, intro.objPointForStop) = (intro.animTruckList.gameObject, Point("TruckStop", 0, 0));
		// The truck starts off screen at x = 12 and drives in to TruckStop at the origin. Bobik
		// below comes in the same way, from x = -12 to x = -4.
		intro.objTruck.transform.position = new Vector3(12, 0);
		(intro.objBobik, intro.objPointForBobik) = (intro.animBobikList.gameObject, Point("BobikStop", -4, 0));
		intro.objBobik.transform.position = new Vector3(-12, 0);
		Lines(intro.animList.transform, intro.objLinesOfGoods, intro.sprImageOfGoodInLine);
		// These fields are private, so they are set by reflection.
		Set(intro, "waitToTransitionTime", 5f);
		Set(intro, "listButton", Add<Button>("ListButton", Canvas()));
	}

	static void FillRows()
	{
		StartScenes.Camera();
		var rows = Add<RowsMainScript>("RowsMainScript");
		(rows.target, rows.gameover) = (Scenes.SC1_LV2_STORAGE_LOADER, Scenes.SC0_INTRO_LIST);
		rows.animTransporter = Add<Animator>("Transporter", null, -8, -2);
		rows.objTransporter = rows.animTransporter.gameObject;
		rows.sprPlatform = Add<SpriteRenderer>("Platform", rows.objTransporter.transform, -8, -2);
		rows.sprPlanka = Add<SpriteRenderer>("Planka", rows.objTransporter.transform, -8, -2);
		rows.objPointCenter = Point("Center", 0, -2);
		rows.objRowsPart1 = Point("Rows1", 0, 0.92f);
		// The rows are split into two halves 26 units apart, and the backgrounds are split 20.7
		// apart.
		rows.objRowsPart2 = Point("Rows2", 26, 0.92f);
		(rows.objBack1, rows.objBack2) = (Point("Back1", 0, 0.07f), Point("Back2", 20.7f, 0.07f));
		rows.buttonPanel = Point("ButtonPanel", 0, 0);
		for (int i = 0; i < 8; i++)
		{
			var part = i < 4 ? rows.objRowsPart1 : rows.objRowsPart2;
			// Each half gets four points 6.5 apart, starting 9.75 left of the half's x. That gives
			// -9.75, -3.25, 3.25 and 9.75 for the first half, and 16.25 to 35.75 for the second.
			// Rows 4 to 7 move with the second half.
			rows.objPointsBetweenRows.Add(Point("Between" + i, part.transform.position.x - 9.75f + 6.5f * (i % 4), 0.92f, part.transform));
			// The button is built at RowButton(i), the same point tests tap, so row 0 sits at (-7,
			// -4) and row 7 at (7, -4).
			var button = Add<RW_ButtonPanel>("Row" + i, rows.buttonPanel.transform, RowButton(i).x, RowButton(i).y);
			// The target counts on from BRow_0 by the row index.
			button.target = RW_ButtonPanel.Buttons.BRow_0 + i;
			rows.collButtonPanel.Add(button.gameObject.AddComponent<BoxCollider2D>());
			rows.sprStrokes.Add(Add<SpriteRenderer>("Stroke", button.transform, RowButton(i).x, RowButton(i).y));
		}
		var canvas = Canvas();
		rows.imgTimer = Add<Image>("Timer", canvas);
		rows.sprActiveButtPlus = Speed(StorageRows.ControlButton.Buttons.BSpeedPlus, canvas);
		rows.sprActiveButtMinus = Speed(StorageRows.ControlButton.Buttons.BSpeedMinus, canvas);
		Panel(canvas);
	}

	static SpriteRenderer Speed(StorageRows.ControlButton.Buttons target, Transform canvas)
	{
		// Each speed button is a UI Button named after its target. The returned "Active" sprite is
		// the child that the rows script toggles.
		var button = Add<Button>(target.ToString(), canvas);
		button.gameObject.AddComponent<StorageRows.ControlButton>().target = target;
		return Add<SpriteRenderer>("Active", button.transform);
	}

	static void FillLoader()
	{
		var cam = StartScenes.Camera();
		var loader = Add<LoaderMainScript>("LoaderMainScript");
		(loader.target1, loader.target2, loader.gameover) = (Scenes.SC2_LV1_STORAGE_ROWS, Scenes.SC3_FINISH_LIST, Scenes.SC0_INTRO_LIST);
		(loader.objCamera, loader.uiCamera) = (cam.gameObject, Point("UICamera", 0, 0));
		for (int slot = 0; slot < 16; slot++)
		{
			// Slots 0 to 7 run along y = 2 and slots 8 to 15 along y = 0, at x = -6 + 2·(slot %
			// 8). For example, slot 9 lands at (-4, 0).
			var good = Add<SpriteRenderer>(slot.ToString(), null, -6 + 2 * (slot % 8), slot < 8 ? 2 : 0);
			// The colliders are 1.5 wide on a 2-unit pitch, so neighbouring slots never overlap
			// and a tap picks exactly one good.
			good.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
			loader.objGoodsButton.Add(good.gameObject);
		}
		loader.animTransporterLoader = Add<Animator>("Transporter", null, 12, -2);
		loader.objTransporter = loader.animTransporterLoader.gameObject;
		loader.objPlatforma = Point("Platform", 12, -1, loader.objTransporter.transform);
		loader.objPlanka = Point("Planka", 12, -1.5f, loader.objTransporter.transform);
		loader.objGoodOfPlatform = Add<SpriteRenderer>("GoodOfPlatform", loader.objPlatforma.transform).gameObject;
		(loader.objPointStart, loader.objPointCar) = (Point("Start", 9.3f, -2), Point("Car", -3, -2));
		loader.animTruckLoader = Add<Animator>("Truck", null, -12, -1);
		loader.objTrukSpine = loader.animTruckLoader.gameObject;

		// The arrow panel (age 5) and the truck button (age 2) stay on screen as the camera moves.
		loader.objButtonPanel = Point("ArrowPanel", 0, 0, cam.transform);
		// The panel starts hidden, since only age 5 uses the arrows.
		loader.objButtonPanel.SetActive(false);
		var names = new[] { "Left", "Right", "Up", "Down", "Catch" };
		for (int i = 0; i < 5; i++)
		{
			var button = Add<StorageLoader.ControlButton>(names[i], loader.objButtonPanel.transform, 2 + 1.6f * i, -4);
			// The names array follows the order of the Buttons values, so button i gets value i.
			// The buttons sit at x = 2, 3.6, 5.2, 6.8 and 8.4.
			button.target = (StorageLoader.ControlButton.Buttons)i;
			loader.collButtonPanel.Add(button.gameObject.AddComponent<BoxCollider2D>());
			loader.sprActiveBut.Add(button.gameObject.AddComponent<SpriteRenderer>());
		}
		// Index 4 is Catch, the red button, and its animation point sits at Catch's own x of 8.4.
		loader.objAnimRedButton = Point("RedButtonAnim", 8.4f, -4, loader.collButtonPanel[4].transform);
		loader.sprButActiveTruck = Add<SpriteRenderer>("TruckButton", cam.transform, -7, -4);
		loader.objButtonTruck = loader.sprButActiveTruck.gameObject;
		loader.objButtonTruck.AddComponent<ButtonPanel>().target = ButtonPanel.Buttons.BTruck;
		loader.objButtonTruck.AddComponent<BoxCollider2D>();
		// The truck button is tagged "Finish", and it hangs off the camera so that it stays on
		// screen.
		loader.objButtonTruck.tag = "Finish";
		loader.objButAnimTruck = Point("TruckButtonAnim", -7, -4, cam.transform);

		var hints = Add<StorageLV2FingerTutorial>("Hints");
		(hints.loaderMainScript, hints.buttonTruck, hints.redButton) = (loader, loader.objButtonTruck.transform, loader.collButtonPanel[4].transform);
		loader.storageLV2FingerTutorial = hints;
		var canvas = Canvas();
		loader.imgTimer = Add<Image>("Timer", canvas);
		Panel(canvas);
	}

	static void FillFinish()
	{
		var fin = Add<FIN_MainScript>("FIN_MainScript");
		(fin.animTruckListFinish, fin.animListFinish, fin.animBobikListFin) = (Add<Animator>("Truck", null, 0, 0), Add<Animator>("List"), Add<Animator>("Bobik", null, -12, 0));
		(fin.objTruck, fin.objPointForExit) = (fin.animTruckListFinish.gameObject, Point("TruckExit", -20, 0));
		(fin.objBobik, fin.objPointForBobik) = (fin.animBobikListFin.gameObject, Point("BobikStop", -4, 0));
		Lines(fin.animListFinish.transform, fin.objLinesOfGoods, fin.sprImageOfGoodInLine);
		var canvas = Canvas();
		var panel = Add<LevelStatisticsPanelSpec>("LevelStatisticsPanelSpec", canvas);
		panel.panel = Point("Panel", 0, 0, panel.transform);
		// The statistics panel is built hidden under its own object, while the blocker sits
		// directly on the canvas.
		panel.panel.SetActive(false);
		panel.animFoot = Add<Animator>("Foot", panel.panel.transform);
		panel.particle = Point("Particle", 0, 0, panel.panel.transform);
		panel.levelImage = Add<Image>("Level", panel.panel.transform);
		panel.blocker = Point("Blocker", 0, 0, canvas);
		panel.textScore = Add<Text>("Score", panel.panel.transform);
	}

	// Five list lines, hidden, each with the good's picture.
	static void Lines(Transform list, List<GameObject> lines, List<SpriteRenderer> pictures)
	{
		for (int i = 0; i < 5; i++)
		{
			// Point sets world positions, so the five lines land at y = 2, 1, 0, -1 and -2
			// whatever the list's place.
			var line = Point("Line" + i, 0, 2 - i, list);
			pictures.Add(Add<SpriteRenderer>("Good", line.transform));
			line.SetActive(false);
			lines.Add(line);
		}
	}

	// The goods icons' panel, with its icon prefab: a picture and its hidden tick.
	static void Panel(Transform canvas)
	{
		var icon = new GameObject("Icon", typeof(RectTransform)).AddComponent<Image>();
		// The tick starts hidden, and Ticked reads this child on each icon made from the prefab.
		Add<Image>("Tick", icon.transform).gameObject.SetActive(false);
		Host.MakePrefab(icon.gameObject);
		var panel = Add<PanelGoods>("PanelGoods", canvas);
		panel.gameObject.AddComponent<GridLayoutGroup>();
		// The grid layout arranges the icons that PanelGoods makes from itemPrefab.
		panel.itemPrefab = icon.gameObject;
	}

	/// <summary>
	/// A bare Canvas whose root carries a RectTransform, so UI children added through Add get
	/// RectTransforms too.
	/// </summary>
	static Transform Canvas() => new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>().transform;

	/// <summary>
	/// A plain positioned object for points and containers that need no component.
	/// </summary>
	static GameObject Point(string name, float x, float y, Transform parent = null) => Add<Transform>(name, parent, x, y).gameObject;

	static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component
	{
		// A RectTransform parent makes the child a UI object as well, which it needs to lay out on
		// a canvas.
		var go = parent is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		go.transform.SetParent(parent);
		// SetParent keeps world position, so x and y are always world coordinates, not local
		// offsets from the parent.
		go.transform.position = new Vector3(x, y);
		// A GameObject already has its one Transform, so that case returns the existing one
		// instead of adding another.
		return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
	}

	// A private field that the scene file sets.
	static void Set(object script, string field, object value) =>
		script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
}
