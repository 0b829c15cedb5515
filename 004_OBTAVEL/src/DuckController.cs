/*
 * Lets the player pull a duck out by gesture, with the input chosen by age when the component is
 * enabled. Age 2 uses simple taps on the duck, and other ages use right or up-right swipes. Each
 * counted gesture adds to one counter. At four taps or three swipes the sprite moves up in sort
 * order, is pushed upward through its Rigidbody2D, and DuckTaken is raised for DuckManager.
 */
using UnityEngine;
using Workshop;

public class DuckController : MonoBehaviour
{
    public static CallbackEmpty DuckTaken;
    private SpriteRenderer sprite;
    private Animator anim;
    private Rigidbody2D rb;
    /// <summary>
    /// Armed by a qualifying swipe and consumed when that swipe ends, so each swipe counts at most
    /// once.
    /// </summary>
    private bool canDrugOff;
    /// <summary>
    /// Shared by both handlers, since only one input set is subscribed at a time.
    /// </summary>
    private int countSwipeTap = 0;

    void Start()
    {
        sprite = gameObject.GetComponentInChildren<SpriteRenderer>();
        rb = gameObject.GetComponent<Rigidbody2D>();
        anim = gameObject.GetComponent<Animator>();
    }   
    void Update()
    {
        
    }

    private void OnEnable()
    {
        // Age 2 gets taps, and every other age gets swipes.
        if (LevelWorkshopController.Instance.GetAge() == 2)
            SubscribeOnEventsFor2Age();
        else
            SubscribeOnEventsFor5Age();
    }

    private void OnDisable()
    {
        // Both sets are removed whichever one was added.
        UnSubscribeOnEventsFor2Age();
        UnSubscribeOnEventsFor5Age();
    }

    private void UnSubscribeOnEventsFor5Age()
    {
        EasyTouch.On_Swipe -= On_On_SwipeStart;
        EasyTouch.On_SwipeEnd -= On_On_SwipeEnd;
    }
    private void SubscribeOnEventsFor5Age()
    {
        EasyTouch.On_Swipe += On_On_SwipeStart;
        EasyTouch.On_SwipeEnd += On_On_SwipeEnd;
    }
    private void UnSubscribeOnEventsFor2Age()
    {
        EasyTouch.On_SimpleTap -= On_On_SimpleTap;
    }
    private void SubscribeOnEventsFor2Age()
    {
        EasyTouch.On_SimpleTap += On_On_SimpleTap;
    }

    
    private void On_On_SimpleTap(Gesture gesture)
    {
        // Cleared first so a trigger still queued from an earlier tap does not play twice.
        anim.ResetTrigger("tap");
        GameObject returnObject = CheckPoint();
        // A tap counts only if the first collider found under the pointer belongs to this duck.
        if (returnObject == gameObject)
        {            
            anim.SetTrigger("tap");
            
            countSwipeTap++;
            // The check uses equality, so later taps push the count past four and do not fire
            // again.
            if(countSwipeTap == 4)
            {
                sprite.sortingOrder = 4;
                Move(transform.up);
                DuckTaken?.Invoke();
            }
        }
    }

    private void On_On_SwipeEnd(Gesture gesture)
    {
        // Swipe ends count whether or not the pointer was over the duck, because arming depends
        // only on the direction.
        if (canDrugOff)
        {
            countSwipeTap++;
            canDrugOff = false;
            anim.ResetTrigger("drug");
            anim.SetTrigger("drugOff");

            if (countSwipeTap == 3)
            {
                sprite.sortingOrder = 4;
                Move(transform.up);
                DuckTaken?.Invoke();
            }
        }
    }

    private void On_On_SwipeStart(Gesture gesture)
    {    
        print(gesture.swipe);
        // Other directions leave the flag unchanged. Being over the duck decides only whether the
        // drag animation plays.
        if (gesture.swipe == EasyTouch.SwipeDirection.UpRight || gesture.swipe == EasyTouch.SwipeDirection.Right)
        {
            canDrugOff = true;
            GameObject returnObject = CheckPoint();
            if (returnObject == gameObject)
            {
                anim.ResetTrigger("drugOff");
                anim.SetTrigger("drug");
            }
        }
    }

    private GameObject CheckPoint()
    {
        Vector3 inputPosition = Input.mousePosition;
        Vector2 mouseWorldPosition = Camera.main.ScreenToWorldPoint(inputPosition);
        // Layer mask 1 limits the search to the Default layer. The first result is taken as the
        // hit.
        Collider2D[] col = Physics2D.OverlapPointAll(mouseWorldPosition, 1);
        GameObject returnObject = null;
        if (col.Length > 0)
            returnObject = col[0].gameObject;

        return returnObject;
    }

    private void Move(Vector3 direction)
    {
        // transform.up has unit length, so the push is 2000 along the duck's local up.
        rb.AddForce(direction * 2000);
    }
}
