// Stands in for Unity's engine: layout groups as settings, and an AspectRatioFitter that sizes its rectangle each frame.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class LayoutGroup : UIBehaviour
	{
		public RectOffset padding = new RectOffset();
		public TextAnchor childAlignment;
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing;
		public bool childForceExpandWidth = true, childControlWidth = true;
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize = new Vector2(100, 100), spacing;
		public int constraintCount = 2;
	}

	public class LayoutElement : UIBehaviour
	{
		public bool ignoreLayout;
	}

	[RequireComponent(typeof(RectTransform))]
	public class AspectRatioFitter : UIBehaviour
	{
		public enum AspectMode { None, WidthControlsHeight, HeightControlsWidth, FitInParent, EnvelopeParent }
		public AspectMode aspectMode;
		public float aspectRatio = 1f;

		void LateUpdate()
		{
			var rt = (RectTransform)transform;
			Rect r = rt.rect;
			// WidthControlsHeight and EnvelopeParent change nothing here, unlike Unity, where they
			// size the height from the width and make the rectangle cover the parent.
			switch (aspectMode)
			{
				case AspectMode.HeightControlsWidth: rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, r.height * aspectRatio); break;
				case AspectMode.FitInParent:
					if (!(rt.parent is RectTransform p)) break;
					Vector2 s = p.rect.size;
					float w = s.y * aspectRatio;
					bool byHeight = w < s.x;
					rt.anchorMin = Vector2.zero; rt.anchorMax = Vector2.one; rt.anchoredPosition = Vector2.zero;
					rt.sizeDelta = (byHeight ? new Vector2(w, s.y) : new Vector2(s.x, s.x / aspectRatio)) - s;
					break;
			}
		}
	}
}
