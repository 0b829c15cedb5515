/*
 * Lets a seedling be picked by a tap. The picked object goes in the static itemBeginTapable, which
 * DropObjectResiver reads when a free stump slot is tapped. A real tap calls the seedling's TapOn,
 * remembers its local position and parent, and lifts it by one unit. Autoplay only records the
 * selection.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using Harvester;
public class TapableObject : MonoBehaviour, IPointerDownHandler
{
    public Vector3 startPosition{ get; set; }
    /// <summary>
    /// Shared across instances: the last tapped object; cleared by DropObjectResiver once placed.
    /// </summary>
    public static GameObject itemBeginTapable;

    private SpriteRenderer sprite;
    private Transform startParent;
    float speed;

    private IObject thisObject;

    public void Awake()
    {
        thisObject = gameObject.GetComponent<IObject>();
        sprite = this.gameObject.GetComponent<SpriteRenderer>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Assigned before the permission check, so the field points at this object even when
        // tapping is refused; the null test is always true here.
        itemBeginTapable = gameObject;
        if (itemBeginTapable != null && thisObject.IsCanTap()== true)
        {
            print("tap work");
            thisObject.TapOn();
            startPosition = this.transform.localPosition;
            // The one-unit lift in world space marks which seedling is picked.
            transform.position = new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z);
            startParent = transform.parent;
        }
    }

    /// <summary>
    /// Records the selection for DropObjectResiver.Autoplay, without calling TapOn and without
    /// lifting the seedling.
    /// </summary>
    public void Autoplay()
    {
        itemBeginTapable = gameObject;
        if (itemBeginTapable != null && thisObject.IsCanTap()== true)
        {
            print("tap work");
            startPosition = this.transform.localPosition;
            startParent = transform.parent;
        }
    }

    #region "Audio hints"
    public void AudioHint()
    {
        LevelHarvesterController.Instance.Phrase("p-47");
    }
    #endregion
}
