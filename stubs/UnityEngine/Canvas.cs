// Stands in for Unity's engine: Canvas and CanvasGroup as state; a screen-space root canvas is the screen's size.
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
		internal bool ScreenSized => enabled && renderMode != RenderMode.WorldSpace && isRootCanvas;
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true, blocksRaycasts = true;
	}
}

namespace UnityEngine.UI
{
	public class GraphicRaycaster : UIBehaviour { }
}
