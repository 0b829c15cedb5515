/*
 * Controls one loose gear that the player moves onto an axle. For age 5 the gear is dragged: touch
 * start resets its scale to one and starts a coroutine that follows the pointer with the collider
 * off, and touch release stops it and raises SetAxis. For other ages a touch only raises TapOn,
 * and the owner moves the gear with MoveTo, which raises OnPosition when its one-second tween
 * ends. Awake captures the start position and scale. Reset and BackImmediatly snap back to them,
 * while TurnBackCogwheel slides back and then restores the scale and the collider.
 */
using OBTAVEL;
using System;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using Workshop;

[RequireComponent(typeof(SpriteRenderer))]
public class CogwheelController : MonoBehaviour
{
    [SerializeField]
    private float speed = 2f;

    /// <summary>
    /// Assigned from outside through CameraMain; it must be set before a drag starts, because the
    /// drag coroutine uses it.
    /// </summary>
    private Camera cameraMain;
    private Sequence seq;
    private SpriteRenderer sr;

    private Vector3 startPosition;
    private Vector3 startScale;

    /// <summary>
    /// Handle of the running drag coroutine; OnDragEnd raises SetAxis only while it is non-null,
    /// that is, only when a drag actually started.
    /// </summary>
    private IEnumerator TransformPosition;
    private IEnumerator TurnBack;

    /// <summary>
    /// Set only through SetRadius, by the owner.
    /// </summary>
    private float radiusJoin;
    private float radiusCogwheel;

    public string colour;

    public Action<CogwheelController> SetAxis;
    public Action<CogwheelController> TapOn;
    public Action<CogwheelController> OnPosition;

    public float RadiusCogwheel {
        get {
            return radiusCogwheel;
        }

    }

    public float RadiusJoin {
        get {
            return radiusJoin;
        }

    }

    public Camera CameraMain
    {
        get
        {
            return cameraMain;
        }
        set
        {
            cameraMain = value;
        }
    }

    public Collider2D cogwheel_coll;

    // Use this for initialization
    void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
        startPosition = transform.position;
        startScale = transform.localScale;

        cogwheel_coll = GetComponent<Collider2D>();

    }


    public void OnEnable()
    {
        // The age is read once per enable, so switching between drag and tap handling needs a
        // disable and enable.
        if(LevelWorkshopController.Instance.GetAge() == 5)
        {
            EasyTouch.On_TouchStart += OnDragStart;
            EasyTouch.On_TouchUp += OnDragEnd;
        }
        else
        {
            EasyTouch.On_TouchStart += OnTuchStart;
        }
        
    }

    public void OnDisable()
    {
        // All three handlers are removed whichever were added; removing a handler that was never
        // added has no effect.
        EasyTouch.On_TouchStart -= OnDragStart;
        EasyTouch.On_TouchUp -= OnDragEnd;
        EasyTouch.On_TouchStart -= OnTuchStart;

    }

    void OnDragStart(Gesture gesture)
    {
        if (gesture.pickedObject == this.gameObject)
        {

            transform.localScale = Vector3.one;

            TransformPosition = transformPosition();
            StartCoroutine(TransformPosition);
        }
    }

    void OnTuchStart(Gesture gesture)
    {
        if(gesture.pickedObject == this.gameObject)
        {
            transform.localScale = Vector3.one;

            if (TapOn != null)
            {
                TapOn(this);
            }
        }
    }

    void OnDragEnd(Gesture gesture)
    {

        // Matching is by name rather than by reference; the null check guards the name read when
        // the touch picked nothing.
        if (gesture.pickedObject != null && gesture.pickedObject.name == this.gameObject.name)
        {
            if (TransformPosition != null)
            {
                // Stopping the drag leaves the gear where the pointer left it, with its collider
                // still off; the SetAxis handler decides where it goes next.
                StopCoroutine(TransformPosition);

                TransformPosition = null;




                if (SetAxis != null)
                {
                    SetAxis(this);
                }

            }
           

        }
       
        


    }   


    public void TurnBackCogwheel()
    {
        
        TurnBack = turnBack();

        StartCoroutine(TurnBack);

    }
    

    public void Reset()
    {
        // Besides position and scale, this turns back on the collider that the drag switched off.
        transform.position = startPosition;
        transform.localScale = startScale;
        cogwheel_coll.enabled = true;
    }

    public void SetRadius(float radiusJoin, float radiusCogwheel)
    {
        this.radiusJoin = radiusJoin;
        this.radiusCogwheel = radiusCogwheel;
    }



    public void MoveTo(Vector3 position)
    {
        // DOTween world-space move over one second; OnPosition fires once, when it completes.
        transform.DOMove(position, 1f).OnComplete(() => { if (OnPosition != null) { OnPosition(this); } });
    }

    public string GetColour()
    {
        return colour;
    }


    public void BackImmediatly()
    {
        // Only the position is restored; scale and collider are left as they are.
        transform.position = startPosition;
    }

    public void DisabledSprite()
    {
        sr.enabled = false;
    }




    IEnumerator transformPosition()
    {

        cogwheel_coll.enabled = false;

        while (true)
        {

            // The mouse position has a z of 0, which maps to the camera's own depth, so the next
            // line forces z to 0.
            transform.position =  cameraMain.ScreenToWorldPoint(Input.mousePosition);
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);


            yield return null;
        }

    }

    IEnumerator turnBack()
    {



        // The gear slides back home, shrinking as it goes; the scale is then snapped below.
        while (transform.position != startPosition)
        {

            // Moves speed units per second: with the default 2, a gear 4 units from home takes
            // about 2 seconds.
            transform.position = Vector3.MoveTowards(transform.position, startPosition, speed * Time.deltaTime);
            // Lerp by 2 × deltaTime closes a fixed share of the remaining gap each frame, about
            // 3.3% at 60 fps, so the scale only approaches startScale.
            transform.localScale = Vector3.Lerp(transform.localScale, startScale, 2*Time.deltaTime);
            yield return null;
        }
        transform.localScale = startScale;
        cogwheel_coll.enabled = true;
    }

}
