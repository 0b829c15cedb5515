/*
 * Receives a seedling in a slot on a stump, either by drag-and-drop (age 5) or by tapping a picked
 * seedling and then the slot (age 2), plus an Autoplay variant. Each path reads the static
 * selection from DragableObject or TapableObject, reparents the item under this transform and
 * clears the selection. It then marks both item and Stump as occupied, updates
 * LevelHarvesterController, and raises ProcessFinished, which Seedling uses to turn off its
 * collider. The tap and autoplay paths wait for the seedling's move tween before finishing.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using OBTAVEL;
using UnityEngine.EventSystems;
using Harvester;

public class DropObjectResiver : MonoBehaviour, IDropHandler, IPointerDownHandler
{
    Stump stump;
    private IObject thisObject;

    public static event Callback ProcessFinished;
    public static event Callback SeedlingStand;
    /// <summary>
    /// Returns this object only while it has no children; once a seedling is parented here it
    /// returns null, so the slot can't take a second item.
    /// </summary>
    public GameObject itemPosition
    {
        get
        {
            if (transform.childCount < 1)
            {
                return transform.gameObject;
            }
            else
            {
                return null;
            }
        }
    }
    // Use this for initialization
    void Start()
    {
        stump = this.gameObject.GetComponent<Stump>();
    }
    // Update is called once per frame
    void Update()
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
       
        // Acts only if the slot is empty and a seedling was tapped first.
        if (itemPosition && TapableObject.itemBeginTapable)
        {
            thisObject = TapableObject.itemBeginTapable.GetComponent<IObject>();
            if (thisObject.IsStay()== false)
            {

            thisObject.SetSortingSpriteOrder(0);
            thisObject.SetTapPossibility(false);
            thisObject.SetLayer(0);
            thisObject.ColliderOn();
            thisObject.UnsubscribeEvent();
            stump.On_TapOnStump();
               
            // MoveToDestination starts the move tween and returns its length (1 second for
            // Seedling), so the bookkeeping runs once the seedling has arrived.
            DOVirtual.DelayedCall(thisObject.MoveToDestination(transform.position), () =>
            {
                stump.EnableAnimator();
                stump.SetStaySeddlingIn(true);
                AudioController.PlaySound("Sajenech");
                thisObject.ChangeTag();
                thisObject.SetStay(true);
                LevelHarvesterController.Instance.ReloadLevelController();
                LevelHarvesterController.Instance.AddSeedlingCount();
                
                if (ProcessFinished != null)
                {
                    ProcessFinished();
                }
            });

            // Reparenting happens right away rather than after the tween, so itemPosition blocks
            // this slot immediately; clearing the static selection stops the same seedling from
            // going to a second stump.
            TapableObject.itemBeginTapable.transform.rotation = Quaternion.identity;
            TapableObject.itemBeginTapable.transform.SetParent(transform);
            TapableObject.itemBeginTapable.transform.localScale = new Vector3(1, 1, 0);
            TapableObject.itemBeginTapable = null;
            }
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        // Reached before the dragged object's OnEndDrag. Because the static field is cleared here,
        // that handler skips its snap-back.
        if (itemPosition && DragableObject.itemBeginDragged)
        {
            print("Stand");
            thisObject = DragableObject.itemBeginDragged.GetComponent<IObject>();
            if (thisObject.IsStay() == false)
            {

                thisObject.SetDragPossibility(false);
                thisObject.SetLayer(0);
                thisObject.ColliderOn();
                thisObject.UnsubscribeEvent();
                thisObject.ShowSeedlingStump();
                thisObject.SetStay(true);
                thisObject.ChangeTag();
                stump.EnableAnimator();
                stump.SetStaySeddlingIn(true);
                AudioController.PlaySound("Sajenech");
                // Turns the collider back on: DragableObject disabled it while dragging, and with
                // the field cleared its end-drag handler won't do it.
                DragableObject.itemBeginDragged.gameObject.GetComponent<Collider2D>().enabled = true;
              
                DragableObject.itemBeginDragged.transform.rotation = Quaternion.identity;
                DragableObject.itemBeginDragged.transform.SetParent(transform);
                // Unlike the tap path there is no tween; the seedling snaps to the slot centre.
                DragableObject.itemBeginDragged.transform.localPosition = Vector3.zero;
                DragableObject.itemBeginDragged.transform.localScale = new Vector3(1, 1, 0);
                DragableObject.itemBeginDragged = null;

                if (SeedlingStand != null)
                {
                    SeedlingStand();
                }

                if (ProcessFinished != null)
                {
                    ProcessFinished();
                }
                LevelHarvesterController.Instance.ReloadLevelController();
                LevelHarvesterController.Instance.AddSeedlingCount();
           
            }
        }
    }

    /// <summary>
    /// Same placement as the tap path but without the IsStay check, the stump tap event, the
    /// planting sound or the tag change.
    /// </summary>
    public void Autoplay()
    {
        if (itemPosition && TapableObject.itemBeginTapable)
        {
            thisObject = TapableObject.itemBeginTapable.GetComponent<IObject>();

            thisObject.SetSortingSpriteOrder(0);
            thisObject.SetTapPossibility(false);
            thisObject.SetLayer(0);
            thisObject.ColliderOn();
            thisObject.UnsubscribeEvent();

            DOVirtual.DelayedCall(thisObject.MoveToDestination(transform.position), () =>
            {
                stump.EnableAnimator();
                stump.SetStaySeddlingIn(true);
                thisObject.SetStay(true);
                LevelHarvesterController.Instance.AddSeedlingCount();
                LevelHarvesterController.Instance.ReloadLevelController();

                if (ProcessFinished != null)
                {
                    ProcessFinished();
                }
            });

            TapableObject.itemBeginTapable.transform.rotation = Quaternion.identity;
            TapableObject.itemBeginTapable.transform.SetParent(transform);
            TapableObject.itemBeginTapable.transform.localScale = new Vector3(1, 1, 0);
            TapableObject.itemBeginTapable = null;
        }
    }

    #region "Audio hints"
    public void AudioHint()
    {
        LevelHarvesterController.Instance.Phrase("p-132");
    }
    #endregion

}
