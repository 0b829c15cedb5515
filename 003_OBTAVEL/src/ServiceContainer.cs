using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// The services' screen-space canvas, over every scene's UI and kept through scene loads; made
    /// on first use.
    /// </summary>
    public static class ServiceContainer
    {
        static RectTransform root;

        public static RectTransform canvas
        {
            get
            {
                if (!root)
                {
                    CanvasConstructor.CreateCanvas("ServiceContainer", RenderMode.ScreenSpaceOverlay, out root).sortingOrder = short.MaxValue;
                    Object.DontDestroyOnLoad(root.gameObject);
                }
                return root;
            }
        }
    }
}
