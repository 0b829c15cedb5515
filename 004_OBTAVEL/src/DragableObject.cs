/*
 * Lets a sprite be dragged with the pointer and, if it is not taken by a drop slot, slides it back
 * to where it started. The dragged object is published in the static itemBeginDragged, which
 * DropObjectResiver.OnDrop reads to take the item into a slot. The IObject on the same object
 * decides whether a drag may start and is told when dragging is allowed again. While the object is
 * held, its collider is off.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using UnityEngine.EventSystems;
using Harvester;

public class DragableObject : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Shared by every instance: only one object counts as dragged at a time, and it is cleared
    /// after a snap-back or by a receiver that takes the item.
    /// </summary>
    public static GameObject itemBeginDragged;

    public Vector3 startPosition{ get; set; }

    private SpriteRenderer sprite;
    private Collider2D coll;
    private Transform startParent;

    private IObject thisObject;
    public bool isInSlot{ get; set; }

    private Vector3 positionDestination{ get; set; }

    public static event Callback DrugSeedling;

    /// <summary>
    /// Runs as soon as Seedling adds this component in Start, so the IObject, collider and renderer
    /// are already on the object.
    /// </summary>
    void Awake()
    {
        thisObject = gameObject.GetComponent<IObject>();
        this.startPosition = transform.localPosition;
        coll = this.gameObject.GetComponent<Collider2D>();
        sprite = this.gameObject.GetComponent<SpriteRenderer>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {

        bool stay = thisObject.IsStay();
        // Refuses objects already placed in a slot; turning drag possibility off at once stops a
        // second drag from starting before this one ends.
        if (thisObject.IsCanDrag()== true && stay == false)
        {
            thisObject.SetDragPossibility(false);
            // With the collider off, pointer events and drop raycasts under the pointer can reach
            // the slot rather than this sprite.
            coll.enabled = false;

            itemBeginDragged = gameObject;
            startParent = transform.parent;

            sprite.sortingOrder = 0;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Moves whichever object is stored in the static field, using the mouse position projected
        // through the main camera with z forced to 0.
        if (itemBeginDragged != null)
        {
            sprite.sortingOrder = 0;
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            itemBeginDragged.transform.position = new Vector3(pos.x, pos.y, 0);
        }
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        if (itemBeginDragged != null)
        {
            coll.enabled = true;

            // An unchanged parent means no receiver reparented the object, so it is returned; if
            // the parent changed, dragging stays disabled.
            if (itemBeginDragged.transform.parent == startParent)
            {
                MoveBack();
                itemBeginDragged = null;
            }
            else
            {
                thisObject.SetDragPossibility(false);
            }
        }
    }

    void MoveBack()
    {
        // The tween takes distance × 0.05 seconds, so the speed stays at 20 units per second: a
        // gap of 10 units takes 0.5 s. Drag is only enabled again, and the sprite pushed back to
        // sorting order -12, once the tween has finished.
        transform.DOLocalMove(startPosition, Vector3.Distance(transform.localPosition, startPosition) * 0.05f).SetEase(Ease.Linear).OnComplete(

            () =>
               {
                   thisObject.SetDragPossibility(true);
                   sprite.sortingOrder = -12;
           });

    }

    private IEnumerator BackItem()
    {
        while (Vector3.Distance(transform.position, startPosition) > 0.05f)
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, startPosition, Time.deltaTime * 10);
            yield return null;
        }

        transform.localPosition = startPosition;
    }
    #region "Audio hints"
    public void AudioHint()
    {
        LevelHarvesterController.Instance.Phrase("p-133");
    }
  #endregion
}
