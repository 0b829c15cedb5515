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
		public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
		public float scaleFactor { get { var s = GetComponent<UI.CanvasScaler>(); return s != null && s.enabled ? s.Scale : 1f; } }
		internal bool ScreenSized => enabled && renderMode != RenderMode.WorldSpace && isRootCanvas;
		internal Vector2 ScreenSize => new Vector2(Screen.width, Screen.height) / scaleFactor;
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true, blocksRaycasts = true;
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(Canvas))]
	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize }
		public ScaleMode uiScaleMode;
		public Vector2 referenceResolution = new Vector2(800, 600);
		public float matchWidthOrHeight;
		internal float Scale => uiScaleMode != ScaleMode.ScaleWithScreenSize ? 1f : System.MathF.Pow(2, Mathf.Lerp(
			System.MathF.Log2(Screen.width / referenceResolution.x), System.MathF.Log2(Screen.height / referenceResolution.y), matchWidthOrHeight));
	}

	public class GraphicRaycaster : UIBehaviour { }
}
