/*
 * Stump that a seedling is planted into. DropObjectResiver enables its animator and marks it
 * occupied, and TapOnStump is raised through On_TapOnStump on the tap path. Its sorting order
 * changes when the garbage truck reaches its in-play or out-of-play position.
 */
using UnityEngine;
using OBTAVEL;
using UnityEngine.EventSystems;
using Harvester;

public class Stump : MonoBehaviour
{
    public static event Callback TapOnStump;
    /// <summary>
    /// Animator and renderer are fetched in Start, so EnableAnimator and the sorting handlers need
    /// Start to have run first.
    /// </summary>
    Animator animation;
    SpriteRenderer sprite;

    /// <summary>
    /// Set when a seedling has been planted here; read back through GetStaySeddlingIn.
    /// </summary>
    bool stay;
    // Start is called before the first frame update
    void Start()
    {
        animation = this.gameObject.GetComponent<Animator>();
        sprite = this.gameObject.GetComponent<SpriteRenderer>();

    }

    private void OnEnable()
    {
        GarbageTruckController.StandInPositionInPlay += ChangeOrderDown;
        GarbageTruckController.StandInPositionOutPlay += ChangeOrderUp;
    }

    private void OnDisable()
    {
        GarbageTruckController.StandInPositionInPlay -= ChangeOrderDown;
        GarbageTruckController.StandInPositionOutPlay -= ChangeOrderUp;
    }
    public void EnableAnimator()
    {
        animation.enabled = true;
    }

    public void DisableSpriteRenderer()
    {
        sprite.enabled = false;
    }

    public void SetStaySeddlingIn(bool value)
    {
        stay = value;
    }

    public bool GetStaySeddlingIn()
    {
        return stay;
    }

    public void On_TapOnStump()
    {
        if (TapOnStump != null)
        {
            TapOnStump();
        }
    }

    /// <summary>
    /// -2 when the truck stands in its out-of-play position and -8 in its in-play position, so the
    /// stump is drawn above or below depending on where the truck is.
    /// </summary>
    void ChangeOrderUp()
    {
        sprite.sortingOrder = -2;
    }

    void ChangeOrderDown()
    {
        sprite.sortingOrder = -8;
    }
}
