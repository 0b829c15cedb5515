using System;
using System.Collections.Generic;
using System.Linq;
using OBTAVEL;
using Sculpture;
using UnityEngine;
using UnityEngine.UI;

// The sculpture level as its scene holds it: eight part buttons along the bottom (each with a collider for every part of
// every figure, SC_PolygCollsButt_i, tagged Pump), the welding trolley on its rail above their points, the five figures
// (hidden; tagged Branch) holding their places and hidden stars (tagged Stump), the crane off-screen with its paw between
// two borders, the podium (tagged Ground), the crane's remote under the camera, the hints (off), the score panel.
class SculptureScene
{
	static readonly string[] Names = { "Globe", "Fish", "Horse", "Dragon", "Ship" };
	static readonly float[] TakeAt = { 6.89f, 7.5f, 7.4f, 6.7f, 7.75f };
	public const float CraneAt = -2;
	public SC_MainScript level;
	public GameObject podium, panel, left, right, red, paw, trolley;
	public Text score;

	// The player picks the age in the menu; the map goes on to the level.
	public static SculptureScene Load(int age) => StartScenes.PlayTo(new SculptureScene(), Scenes.SC9_PARK_SKULPTURE.ToString(), age, s => s.Build());

	static GameObject Make(string name, Transform parent, float x, float y, float size = 0, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		if (size > 0) go.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
		return go;
	}

	static void Button(GameObject go, SC_Buttons.Buttons target) => go.AddComponent<SC_Buttons>().target = target;
	static void Button(GameObject go, SC_ButtonsPanel.ButtonsPanel target) => go.AddComponent<SC_ButtonsPanel>().target = target;

	static Animator Animated(GameObject go, string clip, float length)
	{
		var animator = go.AddComponent<Animator>();
		animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { name = clip, length = length } } };
		return animator;
	}

	static SpriteRenderer Sprite(GameObject parent, string name) => Make(name, parent.transform, 0, 0).AddComponent<SpriteRenderer>();

	void Build()
	{
		var camera = StartScenes.Camera();
		score = ScorePanelScene.Build(5f, 5f).textScore;
		level = Make("SC_MainScript", null, 0, 0).AddComponent<SC_MainScript>();
		var blank = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
		for (int i = 0; i < 8; i++)
		{
			var button = Make("Part" + i, null, -7 + 2 * i, -4, 0, "Pump");
			for (int k = 0; k < 24; k++) button.AddComponent<BoxCollider2D>().enabled = false;
			button.AddComponent(Type.GetType("SC_PolygCollsButt_" + i + ", Assembly-CSharp"));
			Button(button, SC_Buttons.Buttons.BPart_0 + i);
			Sprite(button, "Sprite");
			level.objButtonsParts.Add(button);
			level.objListPointsParts.Add(Make("Point" + i, null, -7 + 2 * i, -2));
		}
		var rail = Make("Welding", null, -4, -2).transform;
		trolley = Make("Trolley", rail, 0, 0);
		level.objTrWelding = trolley;
		level.animWellding = Animated(trolley, "Take", 2.5f);
		level.currentPartImg = Sprite(trolley, "Part");
		level.partWeld = Make("Sparks", trolley.transform, 0, 0).AddComponent<ParticleSystem>();
		level.objPointStartTW = Make("TrolleyStart", rail, 0, 0);
		level.objPointBackTW = Make("TrolleyBack", rail, -6, 0);
		for (int t = 0; t < 5; t++)
		{
			var fig = Make(Names[t], null, CraneAt + TakeAt[t], 0.5f, 3, "Branch");
			fig.GetComponent<Collider2D>().enabled = false;
			Button(fig, SC_Buttons.Buttons.BAllFigure);
			Sprite(fig, "Outline");
			int parts = new[] { 3, 4, 4, 5, 8 }[t], stars = t == 4 ? 7 : 3;
			var places = new List<GameObject>();
			var sprites = new List<Sprite>();
			var starList = new List<GameObject>();
			for (int k = 0; k < parts; k++)
			{
				var place = Make("Place" + k, fig.transform, (k - (parts - 1) / 2f) * 0.8f, 0, 0.7f);
				Button(place, SC_Buttons.Buttons.BPlacePart_0 + k);
				Sprite(place, "Light");
				Sprite(place, "Part").enabled = false;
				places.Add(place);
				sprites.Add(blank);
			}
			for (int k = 0; k < stars; k++)
			{
				var star = Make("Star" + k, fig.transform, (k - (stars - 1) / 2f) * 0.8f, 1.2f, 0.6f, "Stump");
				Button(star, Enum.Parse<SC_Buttons.Buttons>("B" + Names[t] + "Star_" + k));
				star.AddComponent<Animator>();
				star.SetActive(false);
				starList.Add(star);
			}
			typeof(SC_MainScript).GetField("objBPlaces" + Names[t]).SetValue(level, places);
			typeof(SC_MainScript).GetField("objListButt" + Names[t] + "Stars").SetValue(level, starList);
			typeof(SC_MainScript).GetField("sprSC_" + t + "_" + Names[t]).SetValue(level, sprites);
			fig.SetActive(false);
			level.objListSiluets.Add(fig);
		}
		var crane = Make("Crane", null, -14, 0);
		level.objCran = crane;
		Animated(crane, "Crane", 2f);
		level.animCranCar = Make("Car", crane.transform, 0, 0).AddComponent<Animator>();
		level.objPointStartCran = Make("CraneStop", null, CraneAt, 0);
		paw = level.pawCran = Make("Paw", crane.transform, 2, 3, 0.6f);
		paw.GetComponent<Collider2D>().isTrigger = true;
		paw.GetComponent<Collider2D>().enabled = false;
		paw.AddComponent<Rigidbody2D>().isKinematic = true;
		paw.AddComponent<PawCollisionController>();
		level.pawCranParent = Make("Hook", paw.transform, 0, -0.5f);
		level.arrowCran = Make("Arrow", crane.transform, 0, 3);
		Make("LeftBorder", crane.transform, 0.8f, 3, 0.4f);
		Make("RightBorder", crane.transform, 10.5f, 3, 0.4f);
		crane.SetActive(false);
		podium = level.podium = Make("Podium", null, 3.6f, -1.5f, 1.5f, "Ground");
		podium.GetComponent<Collider2D>().enabled = false;
		Button(podium, SC_Buttons.Buttons.BPodium);
		panel = level.objAllPanelButtons = Make("Remote", camera.transform, 0, 0);
		panel.transform.localPosition = new Vector3(0, 0, 10);
		left = level.objBtnLeft = Make("Left", panel.transform, -7.5f, -1.5f, 1.2f);
		right = level.objBtnRight = Make("Right", panel.transform, -6, -1.5f, 1.2f);
		red = level.objAnimRedButton = Make("Red", panel.transform, -6.75f, 0, 1.2f);
		Button(left, SC_ButtonsPanel.ButtonsPanel.BLeft);
		Button(right, SC_ButtonsPanel.ButtonsPanel.BRight);
		Button(red, SC_ButtonsPanel.ButtonsPanel.BCatch);
		(level.sprActiveButLeft, level.sprDisactiveButLeft) = (Sprite(left, "On"), Sprite(left, "Off"));
		(level.sprActiveButRight, level.sprDisactiveButRight) = (Sprite(right, "On"), Sprite(right, "Off"));
		level.Shine = Make("Shine", null, 7.5f, 0);
		level.Shine.SetActive(false);
		level.SalutPrefab = Make("Salut", null, 0, 0);
		Host.MakePrefab(level.SalutPrefab);
		level.gmFingerHint = Make("FingerHint", null, 0, 0);
		level.gmFingerHint.AddComponent<LevelSculptureFinger>();
		level.gmFingerHint.SetActive(false);
		level.gmAudioHint = Make("AudioHint", null, 0, 0);
		level.gmAudioHint.AddComponent<LevelSculptureAudioHint>().mainScript = level;
		level.gmAudioHint.SetActive(false);
	}

	public GameObject Figure => level.objListSiluets.Find(f => f.activeSelf);
	public List<GameObject> Places => (List<GameObject>)typeof(SC_MainScript).GetField("objBPlaces" + Names[level.objListSiluets.IndexOf(Figure)]).GetValue(level);
	public List<GameObject> Stars => (List<GameObject>)typeof(SC_MainScript).GetField("objListButt" + Names[level.objListSiluets.IndexOf(Figure)] + "Stars").GetValue(level);

	// The place of the part that button i holds.
	public GameObject PlaceOf(int i) => Places[level.intListButt[i]];
	public static bool Placed(GameObject place) => place.transform.GetChild(1).GetComponent<SpriteRenderer>().enabled;

	// A child presses an object as soon as it can: once it shows with a collider on.
	public static Vector3 Ready(GameObject go)
	{
		Host.StepUntil(() => go.activeInHierarchy && go.GetComponents<Collider2D>().Any(c => c.enabled), 20f);
		return go.transform.position;
	}

	// Taps part button i; the trolley fetches its part.
	public void Take(int i) => Host.Tap(Ready(level.objButtonsParts[i]));

	// Every part to its place: at age 2 it goes there by itself, at age 5 the child taps its place once the places light up.
	public void Assemble(int age)
	{
		for (int i = 0; i < Places.Count; i++)
		{
			if (level.objButtonsParts[i].activeSelf) Take(i);
			if (age == 5) Host.Tap(Ready(PlaceOf(i)));
			Host.StepUntil(() => Placed(PlaceOf(i)), 20f);
		}
	}

	// Taps each star once it can be pressed, until all are welded.
	public void Weld()
	{
		foreach (var star in Stars) Host.Tap(Ready(star));
		Host.StepUntil(() => !level.intListWinStars.Contains(0), 20f);
	}

	// Age 2 taps the figure, then the podium once the camera has followed; age 5 holds the remote's right button until
	// the red button shows, then presses it.
	public void Crane(int age, bool podium)
	{
		if (age == 2)
		{
			Host.StepUntil(() => Camera.main.transform.position.x >= (podium ? 7.5f : 0), 20f);
			Host.Step();
			Host.Tap(Ready(podium ? this.podium : Figure));
			return;
		}
		Host.StepUntil(() => panel.activeSelf, 20f);
		Host.PointerDown(right.transform.position);
		Host.StepUntil(() => red.activeSelf, 3f);
		Host.PointerUp();
		Host.Step();
		Host.Tap(red.transform.position);
	}
}
