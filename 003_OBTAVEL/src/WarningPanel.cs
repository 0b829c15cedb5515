using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL
{
    /// <summary>
    /// A message over the whole screen, on ServiceContainer's canvas.
    /// </summary>
    public class WarningPanel : MonoBehaviour
    {
        /// <param name="darken">Dims the screen behind the message.</param>
        /// <param name="block_input">Takes every tap while shown.</param>
        public static WarningPanel ShowPleaseWait(bool darken, bool block_input)
        {
            GameObject panel = CanvasConstructor.AddObject("WarningPanel", ServiceContainer.canvas, out RectTransform rect);
            Image background = panel.AddComponent<Image>();
            background.color = new Color(0f, 0f, 0f, darken ? 0.5f : 0f);
            background.raycastTarget = block_input;
            CanvasConstructor.AddText(rect, new Vector2(0f, 0.4f), new Vector2(1f, 0.6f)).text = "Please wait...";
            return panel.AddComponent<WarningPanel>();
        }

        /// <summary>
        /// Removes the message after delay seconds.
        /// </summary>
        public WarningPanel HideMessage(float delay = 0f)
        {
            Destroy(gameObject, delay);
            return this;
        }
    }
}
