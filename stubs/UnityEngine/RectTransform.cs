// Stands in for Unity's engine: RectTransform, a Transform with a layout rectangle in its parent's rectangle.
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }
		[SerializeField] Vector2 min = new Vector2(.5f, .5f), max = new Vector2(.5f, .5f), size = new Vector2(100, 100), piv = new Vector2(.5f, .5f);

		Rect ParentRect => parent is RectTransform p ? p.rect : default;
		Vector2 AnchorPoint
		{
			get { Rect r = ParentRect; Vector2 a = new Vector2(Mathf.Lerp(min.x, max.x, piv.x), Mathf.Lerp(min.y, max.y, piv.y)); return new Vector2(r.x + r.width * a.x, r.y + r.height * a.y); }
		}
		public Vector2 anchoredPosition
		{
			// anchoredPosition is worked out from the stored localPosition, so when the parent's
			// rectangle is resized, localPosition stays and anchoredPosition shifts, unlike Unity,
			// which keeps anchoredPosition and moves the object.
			get => (Vector2)localPosition - AnchorPoint;
			set { Vector2 a = AnchorPoint; localPosition = new Vector3(value.x + a.x, value.y + a.y, localPosition.z); }
		}
		public Vector2 anchorMin { get => min; set { Vector2 p = anchoredPosition; min = value; anchoredPosition = p; } }
		public Vector2 anchorMax { get => max; set { Vector2 p = anchoredPosition; max = value; anchoredPosition = p; } }
		public Vector2 pivot { get => piv; set { Vector2 p = anchoredPosition; piv = value; anchoredPosition = p; } }
		public Vector2 sizeDelta
		{
			get { Canvas c = GetComponent<Canvas>(); return c != null && c.ScreenSized ? new Vector2(Screen.width, Screen.height) : size; }
			set => size = value;
		}
		public Rect rect
		{
			get
			{
				Rect p = ParentRect; Vector2 d = sizeDelta;
				Vector2 s = new Vector2(p.width * (max.x - min.x) + d.x, p.height * (max.y - min.y) + d.y);
				return new Rect(-piv.x * s.x, -piv.y * s.y, s.x, s.y);
			}
		}
		public void SetSizeWithCurrentAnchors(Axis axis, float value)
		{
			Rect p = ParentRect; Vector2 d = sizeDelta;
			if (axis == Axis.Horizontal) d.x = value - p.width * (max.x - min.x);
			else d.y = value - p.height * (max.y - min.y);
			sizeDelta = d;
		}
	}
}
