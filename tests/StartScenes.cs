using System;
using System.Collections.Generic;
using OBTAVEL;
using OBTAVEL.SceneManagement;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Builds the objects that scenes hold when the engine loads them: InitScene's persistent settings,
// the main menu, and the camera of every scene; and plays from the menu to a level as the player does.
// The example uses it too.
public static class StartScenes
{
	static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
	public static Button PlayButton2, PlayButton5;

	static StartScenes()
	{
		SceneManager.sceneLoaded += (scene, mode) => { if (builders.TryGetValue(scene.name, out Action build)) Host.Build(build); };
		Host.Resetting += builders.Clear;
	}

	// Builds the scene named name with build each time it loads, until the next Host.Reset.
	public static void Fill(string name, Action build) => builders[name] = build;

	// Resets the world and starts the player, with InitScene and MainMenu filled.
	public static void Start(bool keepPrefs = false)
	{
		Host.Reset(keepPrefs);
		Fill(nameof(InitScene), InitScene);
		Fill(nameof(MainMenu), MainMenu);
		Host.StartPlayer();
	}

	public static string Scene => SceneManager.GetActiveScene().name;
	public static bool StepUntilScene(string name, float maxSeconds) => Host.StepUntil(() => Scene == name, maxSeconds);
	// True once the scene named name is shown, the switch's fade over and, a frame later, the switch ended.
	public static bool StepUntilShown(string name, float maxSeconds)
	{
		bool shown = Host.StepUntil(() => Scene == name && FadeAlpha() == 0f, maxSeconds);
		Host.Step();
		return shown;
	}

	// Where a level's hint hand shows, or null when it is hidden.
	public static Vector3? Hand() => GameObject.Find("FingerPrefab(Clone)") is GameObject hand ? hand.transform.position : null;

	// What the player sees of the scene switches' fade: 0 the scene, 1 black.
	public static float FadeAlpha() => UnityEngine.Object.FindObjectOfType<ServiceFade>().GetComponent<CanvasGroup>().alpha;

	// The player starts and, once the menu has run its first frame, presses Play for age; true once the map (that map
	// builds) is shown, its fade over.
	public static bool ToMap(int age, Action map = null, bool keepPrefs = false)
	{
		Start(keepPrefs);
		if (map != null) Fill("Map", map);
		StepUntilScene(nameof(MainMenu), 1f);
		Host.Step();
		Host.ClickUI((age == 2 ? PlayButton2 : PlayButton5).gameObject);
		return StepUntilShown("Map", 3f);
	}

	// From the map, where onMap sets what earlier visits or the map's choice leave, the player goes on to scene as the
	// map's icon switches to it; build fills the scene as it loads.
	public static void PlayTo(string scene, int age, Action build, Action onMap = null, bool keepPrefs = false)
	{
		if (!ToMap(age, keepPrefs: keepPrefs))
			throw new InvalidOperationException("Play did not reach the map.");
		if (build != null) Fill(scene, build);
		onMap?.Invoke();
		SceneLoaderBase.SwitchToScene(scene);
		if (!StepUntilScene(scene, 2f))
			throw new InvalidOperationException("The map did not reach " + scene + ".");
		Host.Step();
	}

	// The same for a level helper: build fills the scene into level, which is returned.
	public static T PlayTo<T>(T level, string scene, int age, Action<T> build, Action onMap = null, bool keepPrefs = false)
	{
		PlayTo(scene, age, () => build(level), onMap, keepPrefs);
		return level;
	}

	public static void InitScene()
	{
		new GameObject("Settings", typeof(Undestroyable), typeof(GameSettingsSaver), typeof(MainDynamicSetting), typeof(MainRoadAndWorkshopController));
	}

	// The menu: trucks drive from startPos to the point tagged PointTrunkDestin; each Play button
	// sets its age, as its click handler in the scene does.
	public static void MainMenu()
	{
		Camera();
		new GameObject("TruckEnd") { tag = "PointTrunkDestin" }.transform.position = new Vector3(12f, -3f, 0f);
		var truck = new GameObject("GarbageTruck", typeof(SpriteRenderer), typeof(GarbageTruckMenuController));
		Host.MakePrefab(truck);
		var age = new GameObject("AgeControl").AddComponent<AgeControl>();
		CanvasConstructor.CreateCanvas("Canvas", RenderMode.ScreenSpaceOverlay, out RectTransform canvas);
		PlayButton2 = Button(canvas, "PlayButton2", () => age.AgeOfPlayer(2));
		PlayButton5 = Button(canvas, "PlayButton5", () => age.AgeOfPlayer(5));
		var menu = new GameObject("MainMenuController").AddComponent<MainMenuController>();
		menu.garbageTruckPrefab = truck;
		menu.startPos = new GameObject("StartPos");
		menu.startPos.transform.position = new Vector3(-12f, -3f, 0f);
		menu.PlayButton2 = PlayButton2;
		menu.PlayButton5 = PlayButton5;
	}

	public static Button Button(RectTransform canvas, string name, UnityAction onClick)
	{
		var button = CanvasConstructor.AddObject(name, canvas, out RectTransform rect);
		button.AddComponent<Image>();
		var b = button.AddComponent<Button>();
		b.onClick.AddListener(onClick);
		return b;
	}

	// The main camera, fitted to the screen's aspect.
	public static Camera Camera(float size = 5f)
	{
		var go = new GameObject("Main Camera") { tag = "MainCamera" };
		go.transform.position = new Vector3(0f, 0f, -10f);
		var cam = go.AddComponent<Camera>();
		cam.orthographicSize = size;
		go.AddComponent<SmartAspectRatio>();
		return cam;
	}
}
