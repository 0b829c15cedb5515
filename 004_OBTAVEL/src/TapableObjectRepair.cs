/*
 * Tapping, or calling Autoplay, makes this object the static current item and records its local
 * position and parent. A pointer press also lifts the object one unit up in world space, while
 * Autoplay records the same state without lifting it. MoveAndRepair tweens the object to
 * objDestination over three seconds and hides its sprite on arrival.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class TapableObjectRepair: MonoBehaviour, IPointerDownHandler {
    /// <summary>
    /// Static, so all instances share it and the latest tap from any of them overwrites it.
    /// </summary>
    public static GameObject itemBeginTapable;
    public GameObject objDestination;
    public Vector3 startPosition { get; set; }


    SpriteRenderer sprite;

    
    private Transform startParent;


    public void Awake()
    {
        sprite = gameObject.GetComponent<SpriteRenderer>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
                
        itemBeginTapable = gameObject;
        if (itemBeginTapable != null) { 
            print("tap work");

            // The local position is stored before the world-space lift, so it holds the position
            // before the lift.
            startPosition = transform.localPosition;
            transform.position = new Vector3(transform.position.x, transform.position.y+1, transform.position.z);
            startParent = transform.parent;

        }
    }

    public void Autoplay()
    {
        itemBeginTapable = gameObject;
        if (itemBeginTapable != null)
        {
            print("tap work");

            startPosition = transform.localPosition;



            startParent = transform.parent;

        }
    }



    private void MoveAndRepair()
    {
        transform.DOMove(objDestination.transform.position, 3f, false).OnComplete(() => { sprite.enabled = false; });

    }

    public void AudioHint()
    {
        print("ЖМИ НА САЖАНЕЦ");
    }

}
