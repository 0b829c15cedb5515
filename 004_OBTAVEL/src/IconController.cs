using OBTAVEL;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Used by the static tapOnIcon event, raised before a scene switch.
/// </summary>
public delegate void IconCallback();

/// <summary>
/// Контроллер риски
/// </summary>
public class IconController : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler
{
    public Scenes scene;
    public bool CanTap;

    /// <summary>
    /// The event is static, so subscribers get taps from every icon and stay subscribed until they
    /// remove themselves.
    /// </summary>
    public static event IconCallback tapOnIcon;

    /// <summary>
    /// Метод нажимания на риску
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {
        // When CanTap is false, pressing does nothing, although hover scaling still runs.
        if (CanTap)
        {
            transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            if (tapOnIcon != null)
                tapOnIcon.Invoke();
            // The scene switch starts on press, not on release, after the subscribers have been
            // notified.
            SceneLoader.SwitchToScene(scene);
        }
    }

    /// <summary>
    /// Метод в который заходит мышка на риске
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerEnter(PointerEventData eventData)
    {
        transform.localScale = new Vector3(1.2f, 1.2f, 1f);
    }

    /// <summary>
    /// Метод выходит мышка с риска
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerExit(PointerEventData eventData)
    {
        transform.localScale = Vector3.one;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (CanTap)
        {
            // Scale is reset on release only when the icon is tappable; hover-out resets it in any
            // case.
            transform.localScale = Vector3.one;
        }
    }
}
