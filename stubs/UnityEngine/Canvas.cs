// Stands in for Unity's engine: Canvas, CanvasGroup and CanvasScaler as state; a screen-space root canvas is the screen's size.
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public int sortingOrder;
		public bool overrideSorting;
		public Camera worldCamera;
		public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
		public float scaleFactor
		{
			get { var s = GetComponent<UI.CanvasScaler>(); return s != null && s.enabled ? s.Scale : 1f; }
		}
		internal bool ScreenSized => renderMode != RenderMode.WorldSpace && isRootCanvas;
		internal Vector2 ScreenSize => new Vector2(Screen.width, Screen.height) / scaleFactor;
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(Canvas))]
	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
		public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }
		public ScaleMode uiScaleMode;
		public ScreenMatchMode screenMatchMode;
		public Vector2 referenceResolution = new Vector2(800, 600);
		public float matchWidthOrHeight, scaleFactor = 1f;
		internal float Scale
		{
			get
			{
				if (uiScaleMode != ScaleMode.ScaleWithScreenSize) return scaleFactor;
				float w = Mathf.Log(Screen.width / referenceResolution.x, 2), h = Mathf.Log(Screen.height / referenceResolution.y, 2);
				float l = screenMatchMode == ScreenMatchMode.Expand ? Mathf.Min(w, h) : screenMatchMode == ScreenMatchMode.Shrink ? Mathf.Max(w, h) : Mathf.Lerp(w, h, matchWidthOrHeight);
				return Mathf.Pow(2, l);
			}
		}
	}

	public class GraphicRaycaster : UIBehaviour { }
}
