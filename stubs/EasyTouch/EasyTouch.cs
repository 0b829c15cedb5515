// Stand-in for EasyTouch (reached in the global namespace): a component that turns the pointer into touch, tap and swipe events.
using System;
using UnityEngine;

public class Gesture
{
	public GameObject pickedObject;
	public EasyTouch.SwipeDirection swipe;
}

public class EasyTouch : MonoBehaviour
{
	public enum SwipeDirection { None, Left, Right, Up, Down, UpLeft, UpRight, DownLeft, DownRight }

	public static event Action<Gesture> On_TouchStart, On_TouchUp, On_SimpleTap, On_Swipe, On_SwipeEnd;

	// Picks the touched object with Physics2D; without it there is no 3D picking here, so nothing is picked.
	public bool enable2D;
	// Pixels the pointer may move before the touch becomes a swipe; a longer press is not a tap.
	const float stationaryTolerance = 15, longTapTime = 1;

	static EasyTouch() => Host.Resetting += () => On_TouchStart = On_TouchUp = On_SimpleTap = On_Swipe = On_SwipeEnd = null;

	Vector2 start;
	GameObject picked;
	float held;
	bool swiping;

	void Update()
	{
		Vector2 position = Input.mousePosition;
		if (Input.GetMouseButtonDown(0))
		{
			start = position; held = 0; swiping = false;
			picked = enable2D && Camera.main != null ? Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(position))?.gameObject : null;
			On_TouchStart?.Invoke(Make(position));
		}
		else if (Input.GetMouseButton(0))
		{
			held += Time.unscaledDeltaTime;
			if (swiping || (position - start).magnitude > stationaryTolerance) { swiping = true; On_Swipe?.Invoke(Make(position)); }
		}
		if (!Input.GetMouseButtonUp(0)) return;
		On_TouchUp?.Invoke(Make(position));
		if (swiping) On_SwipeEnd?.Invoke(Make(position));
		else if (held < longTapTime) On_SimpleTap?.Invoke(Make(position));
	}

	Gesture Make(Vector2 position) => new Gesture { pickedObject = picked, swipe = Direction(position - start) };

	// The eight directions, each a 45 degree sector around its axis.
	static SwipeDirection Direction(Vector2 v)
	{
		if (v.magnitude <= stationaryTolerance) return SwipeDirection.None;
		int sector = (int)Math.Round(Math.Atan2(v.y, v.x) / (Math.PI / 4));
		return new[] { SwipeDirection.Left, SwipeDirection.DownLeft, SwipeDirection.Down, SwipeDirection.DownRight, SwipeDirection.Right,
			SwipeDirection.UpRight, SwipeDirection.Up, SwipeDirection.UpLeft, SwipeDirection.Left }[sector + 4];
	}
}
