using Garage;
using OBTAVEL;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The garage as its scene holds it: a scroll view whose content holds the cars a spacing apart, each a button that
// opens its panel and holds its name as its first grandchild; the centre marker, the two arrows, and the car panel
// (scaled to nothing) with Play and Exit. The scroll view's event trigger tells ScrollingGarage when a drag starts and ends.
class GarageScene
{
	public static readonly string[] Names = { "Welding", "Porter", "Excavator", "Garbage", "Harvester", "Cran" };
	public const float Spacing = 800f;
	public ScrollingGarage scrolling;
	public RectTransform content, panel;
	public GameObject left, right, play, exit;
	public GameObject[] cars = new GameObject[Names.Length];

	// The player presses Play in the menu and, on a later map visit, taps the garage's icon.
	public static GarageScene Load()
	{
		var s = new GarageScene();
		StartScenes.PlayTo("MapSkip", 5, () => MapScenes.MapSkip());
		StartScenes.StepUntilShown("MapSkip", 1f);
		StartScenes.Fill("Garage", () =>
		{
			CanvasConstructor.CreateCanvas("Canvas", RenderMode.ScreenSpaceOverlay, out RectTransform canvas);
			var view = CanvasConstructor.AddObject("Scroll View", canvas, out RectTransform rect);
			s.scrolling = view.AddComponent<ScrollingGarage>();
			var scroll = view.AddComponent<ScrollRect>();
			scroll.vertical = false;
			CanvasConstructor.AddObject("Content", rect, out scroll.content);
			s.scrolling.panel = s.content = scroll.content;
			CanvasConstructor.AddObject("Center", canvas, out s.scrolling.center);
			var trigger = view.AddComponent<EventTrigger>();
			Trigger(trigger, EventTriggerType.BeginDrag, s.scrolling.StartDrag);
			Trigger(trigger, EventTriggerType.EndDrag, s.scrolling.EndDrag);
			var garage = new GameObject("PanelGarage").AddComponent<PanelGarage>();
			garage.panel = CanvasConstructor.AddObject("Panel", canvas, out s.panel);
			s.panel.localScale = Vector3.zero;
			s.play = StartScenes.Button(s.panel, "Play", garage.GoPlay).gameObject;
			s.exit = StartScenes.Button(s.panel, "Exit", garage.Exit).gameObject;
			s.scrolling.btnLeft = s.left = StartScenes.Button(canvas, "Left", s.scrolling.ToLeftScrollTap).gameObject;
			s.scrolling.btnRight = s.right = StartScenes.Button(canvas, "Right", s.scrolling.ToRightScrollTap).gameObject;
			for (int i = 0; i < Names.Length; i++)
			{
				string name = Names[i];
				s.cars[i] = CanvasConstructor.AddObject("Car" + i, s.content, new Vector4(.5f, .5f, .5f, .5f), new Rect(i * Spacing, 0, 600, 400), .5f, .5f);
				s.cars[i].AddComponent<Image>();
				s.cars[i].AddComponent<Button>().onClick.AddListener(() => garage.ShowPanel(name));
				CanvasConstructor.AddObject(name, (RectTransform)CanvasConstructor.AddObject("Body", (RectTransform)s.cars[i].transform, out _).transform, out _);
			}
			s.scrolling.cars = s.cars;
		});
		Host.Tap(Object.FindObjectOfType<MapSkeepController>().icon_garage.transform.position);
		if (!StartScenes.StepUntilScene("Garage", 2f))
			throw new System.InvalidOperationException("The map's garage icon did not open the garage.");
		Host.Step();
		return s;
	}

	static void Trigger(EventTrigger trigger, EventTriggerType id, UnityAction call)
	{
		var entry = new EventTrigger.Entry { eventID = id };
		entry.callback.AddListener(data => call());
		trigger.triggers.Add(entry);
	}
}
