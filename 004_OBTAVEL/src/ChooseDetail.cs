/*
 * Turns a scene object into a part button driven by EasyTouch. While enabled, it listens to the
 * global touch-start and touch-up events. When the touched object is its own GameObject, it raises
 * ButtonPress with itself on touch start, or TouchUpEvent on touch up. DetailID names the car and
 * part the button offers, and the local position captured in Start is exposed for callers.
 */
using UnityEngine;

public class ChooseDetail : MonoBehaviour
{
    [SerializeField] int buttonID;
    Vector3 startPosition ;

    public string DetailID;

    public System.Action<ChooseDetail> ButtonPress;
    public System.Action TouchUpEvent;

    public bool hiden;

    public int ButtonID { get => buttonID; }
    public Vector3 StartPosition { get => startPosition; }

    private void Start()
    {
        // Captured once in Start, so later moves of the button do not change StartPosition.
        startPosition = transform.localPosition;
    }
    private void OnEnable()
    {
        // Handlers are added on enable and removed on disable, so inactive buttons ignore touches
        // and re-enabling does not register them twice.
        EasyTouch.On_TouchStart += TouchStart;
        EasyTouch.On_TouchUp += TouchUp;
    }
    private void OnDisable()
    {
        EasyTouch.On_TouchStart -= TouchStart;
        EasyTouch.On_TouchUp -= TouchUp;
    }

    void TouchStart(Gesture gesture)
    {
        // EasyTouch reports every touch; only those that picked this GameObject count.
        if (gesture.pickedObject == gameObject)
        {
            if(ButtonPress != null)
            {
                ButtonPress(this);
            }
        }
    }

    void TouchUp(Gesture gesture)
    {
        if (gesture.pickedObject == gameObject)
        {
            if (TouchUpEvent != null)
            {
                TouchUpEvent();
            }
        }
    }
}
