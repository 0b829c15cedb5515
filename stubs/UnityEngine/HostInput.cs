// Stands in for Unity's pointer input: the host's pointer and key calls, then each frame OnMouse* messages to the top 2D collider and EventSystems pointer events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static partial class Host
	{
		const float DragThreshold = 10f;
		static GameObject mouseTarget, press, drag, hover, uiPick;
		static bool dragging, eligibleForClick;
		static Vector2 pressScreen, lastScreen;
		static PointerEventData pointerData;

#pragma warning disable CA2255 // hooks the frame as the stand-in assembly loads
		[ModuleInitializer]
		internal static void InitInput()
		{
			BeforeUpdate += PointerFrame;
			PhysicsStep += () => Physics2D.Step(Time.fixedDeltaTime);
			Resetting += () => { Input.Clear(); Physics2D.Clear(); mouseTarget = press = drag = hover = uiPick = null; dragging = false; };
		}

		public static void PointerDown(Vector2 world) => ScreenPointerDown(ToScreen(world));
		public static void PointerMove(Vector2 world) => ScreenPointerMove(ToScreen(world));
		public static void ScreenPointerDown(Vector2 screen) { Input.screen = screen; Input.pressed = true; }
		public static void ScreenPointerMove(Vector2 screen) => Input.screen = screen;
		public static void PointerUp() => Input.pressed = false;
		public static void PressKey(KeyCode key) => Input.pendingKeys.Add(key);

		public static void Tap(Vector2 world)
		{
			PointerDown(world); Step();
			PointerUp(); Step();
		}

		public static void Drag(Vector2 from, Vector2 to, int frames = 10)
		{
			PointerDown(from); Step();
			for (int i = 1; i <= frames; i++) { PointerMove(Vector2.Lerp(from, to, (float)i / frames)); Step(); }
			PointerUp(); Step();
		}

		// A drag that starts on a UI object (as the EventSystem picks it) and moves the pointer by `by` screen pixels.
		public static void DragUI(GameObject ui, Vector2 by, int frames = 10)
		{
			uiPick = ui;
			Vector2 from = Input.screen;
			ScreenPointerDown(from); Step();
			for (int i = 1; i <= frames; i++) { ScreenPointerMove(from + by * i / frames); Step(); }
			PointerUp(); Step();
			uiPick = null;
		}

		// A press and release on a UI object, as the EventSystem gives them when it is touched.
		public static void ClickUI(GameObject ui)
		{
			if (!ui.activeInHierarchy) return;
			Press(ui);
			Release(ui);
		}

		static Vector2 ToScreen(Vector2 world) =>
			(Camera.main ?? throw new InvalidOperationException("The pointer needs a Camera.main.")).WorldToScreenPoint(world);

		static void PointerFrame()
		{
			Input.Advance();
			// Pointer work happens only while the button is held or on the frame it is let go, and
			// Release at the end of a press calls Hover(null). As a result, hover enter and exit
			// events only come during a press, and OnMouseEnter, OnMouseOver and OnMouseExit are
			// never sent. Unity sends these while the mouse moves with no button down, and for the
			// mouse it keeps the hovered object after release.
			if (!Input.held && !Input.up) return;
			Camera cam = Camera.main;
			Collider2D[] hits = Physics2D.OverlapPointAll(cam != null ? (Vector2)cam.ScreenToWorldPoint(Input.screen) : Input.screen);
			GameObject nearest = hits.FirstOrDefault()?.gameObject;
			GameObject top = uiPick ?? hits.OrderByDescending(SortingOrder).FirstOrDefault()?.gameObject;
			if (Input.down) { mouseTarget = nearest; Message(mouseTarget, "OnMouseDown"); Press(top); }
			else if (Input.held) { Message(mouseTarget, "OnMouseDrag"); Move(top); }
			if (!Input.up) return;
			if (nearest == mouseTarget) Message(mouseTarget, "OnMouseUpAsButton");
			Message(mouseTarget, "OnMouseUp");
			mouseTarget = null;
			Release(top);
		}

		static int SortingOrder(Collider2D c) => c.GetComponent<Renderer>() is Renderer r ? r.sortingOrder : 0;

		static void Press(GameObject over)
		{
			pointerData = new PointerEventData();
			Hover(over);
			press = Hierarchy<IPointerDownHandler>(over, h => h.OnPointerDown(pointerData)) ?? Handler<IPointerClickHandler>(over);
			drag = Handler<IDragHandler>(over);
			dragging = false;
			eligibleForClick = true;
			pressScreen = lastScreen = Input.screen;
		}

		static void Move(GameObject over)
		{
			Hover(over);
			if (Input.screen == lastScreen || drag == null) return;
			pointerData.delta = Input.screen - lastScreen;
			lastScreen = Input.screen;
			if (!dragging && (Input.screen - pressScreen).magnitude >= DragThreshold)
			{
				Execute<IBeginDragHandler>(drag, h => h.OnBeginDrag(pointerData));
				dragging = true;
			}
			if (!dragging) return;
			if (press != drag)
			{
				Execute<IPointerUpHandler>(press, h => h.OnPointerUp(pointerData));
				eligibleForClick = false;
				press = null;
			}
			Execute<IDragHandler>(drag, h => h.OnDrag(pointerData));
		}

		static void Release(GameObject over)
		{
			Execute<IPointerUpHandler>(press, h => h.OnPointerUp(pointerData));
			if (press != null && eligibleForClick && Handler<IPointerClickHandler>(over) == press) Execute<IPointerClickHandler>(press, h => h.OnPointerClick(pointerData));
			else if (dragging) Hierarchy<IDropHandler>(over, h => h.OnDrop(pointerData));
			if (dragging) Execute<IEndDragHandler>(drag, h => h.OnEndDrag(pointerData));
			press = drag = null;
			dragging = false;
			Hover(null);
		}

		// Exit for the objects (and parents) the pointer left, enter for those it reached.
		static void Hover(GameObject over)
		{
			if (over == hover) return;
			List<GameObject> was = Chain(hover), now = Chain(over);
			hover = over;
			foreach (GameObject go in was.Except(now)) Execute<IPointerExitHandler>(go, h => h.OnPointerExit(pointerData));
			foreach (GameObject go in now.Except(was)) Execute<IPointerEnterHandler>(go, h => h.OnPointerEnter(pointerData));
		}

		static List<GameObject> Chain(GameObject go)
		{
			var list = new List<GameObject>();
			for (Transform t = go != null ? go.transform : null; t != null; t = t.parent) list.Add(t.gameObject);
			return list;
		}

		static IEnumerable<T> Handlers<T>(GameObject go) where T : class =>
			go == null ? Enumerable.Empty<T>() : go.GetComponents<T>().Where(c => !(c is Behaviour b) || b.enabled && b.gameObject.activeInHierarchy);

		static GameObject Handler<T>(GameObject go) where T : class
		{
			for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
				if (Handlers<T>(t.gameObject).Any()) return t.gameObject;
			return null;
		}

		static void Execute<T>(GameObject go, Action<T> call) where T : class
		{
			foreach (T h in Handlers<T>(go).ToList()) call(h);
		}

		static GameObject Hierarchy<T>(GameObject go, Action<T> call) where T : class
		{
			GameObject target = Handler<T>(go);
			Execute(target, call);
			return target;
		}

		// To the scripts of an active go (Engine.SendAll); no receiver is no error.
		internal static void Message(GameObject go, string name, object arg = null)
		{
			if (go != null && go.activeInHierarchy) Engine.SendAll(go, name, arg);
		}
	}
}
