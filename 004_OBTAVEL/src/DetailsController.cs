/*
 * Makes a broken car part draggable with EasyTouch through the SpriteTouchHandler base. A touch on
 * a broken part that is ready starts the base finger-follow coroutine and raises HoldItem.
 * Touch-up stops the coroutine and passes the part to TouchUpEvent, whose listener either sends it
 * to the trashcan with HideObj or back with TurnBack. TurnBack tweens the part home, makes it
 * grabbable again and raises PutBackItem. MakeReady rebuilds the resting position from the parent,
 * so the part stays in place relative to its car between trips.
 */
using DG.Tweening;
using OBTAVEL;
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class DetailsController : SpriteTouchHandler
{
    [SerializeField] GameObject brokenDetail;
    Sequence seq;

    Vector3 startPosition;
    Vector3 offset;

    SpriteRenderer ren;
    Collider2D col;

    bool readyChangePosition;

    public int price;

    public SpriteRenderer Ren { get => ren; }
    public GameObject BrokenDetail { get => brokenDetail; }
    public Vector3 StartPosition { get => startPosition; }

    public System.Action<DetailsController> TouchUpEvent;
    public System.Action<DetailType> HoldItem, PutBackItem;

    public DetailType type;

    public bool onCar;
    public bool broken;

    private void Awake()
    {
        // speed is shared with the base class and also sets the return speed in TurnBack.
        speed = 5f;
        positionZ = transform.position.z;
        ren = GetComponent<SpriteRenderer>();
        col = GetComponent<PolygonCollider2D>();
        TransformPosition = followFinger();

        // The offset from the parent is taken once, so MakeReady can put the part back in the same
        // place relative to its car after the car has moved.
        offset = transform.position - transform.parent.transform.position;
    }
    protected override void OnEnable()
    {
        base.OnEnable();
    }
    protected override void OnDisable()
    {
        base.OnDisable();
    }

    protected override void TouchStart(Gesture gesture)
    {
        // readyChangePosition stays false until MakeReady(true) or a finished TurnBack, so a part
        // cannot be grabbed again while it is flying back.
        if (broken && readyChangePosition && gesture.pickedObject == gameObject)
        {
            readyChangePosition = false;
            col.enabled = false;
            // The sprite is shown while dragged, and HoldItem lets the car hide the matching
            // skeleton attachment so only one copy is visible.
            ren.enabled = true;

            if (HoldItem != null)
                HoldItem(type);

            StartCoroutine(TransformPosition);
        }
    }
    protected override void TouchUp(Gesture gesture)
    {
        if (gesture.pickedObject == gameObject)
        {
            // Touch-up stops following the finger even if no listener handles the drop.
            StopCoroutine(TransformPosition);
            if (TouchUpEvent != null)
            {
                TouchUpEvent(this);
            }
        }
    }

    public override void TurnBack()
    {
        if (broken)
        {
            seq = DOTween.Sequence();

            // Duration is distance over speed; for example, 10 units at speed 5 takes 2 s.
            // OnComplete is attached to the whole sequence here, so PutBackItem fires after the
            // callback below has re-enabled the collider and hidden the sprite.
            seq.Append(transform.DOMove(startPosition, Vector2.Distance(transform.position, startPosition) / speed)).OnComplete(() =>
            {
                if (PutBackItem != null)
                    PutBackItem(type);
            });
            seq.AppendCallback(() =>
            {
                readyChangePosition = true;
                col.enabled = true;
                ren.enabled = false;
            });
        }
    }

    /// <summary>
    /// Moves the part onto pos while shrinking it to zero over 1 s. The tweens are started from
    /// inside a sequence callback, so they are not part of seq.
    /// </summary>
    public void HideObj(Vector3 pos)
    {
        seq = DOTween.Sequence();

        seq.AppendCallback(() =>
        {
            transform.DOMove(pos, 1f);
            transform.DOScale(new Vector3(0, 0, 0), 1f);
        });
    }

    /// <summary>
    /// Готовим деталь, перетаскиваем и включаем коллайдер
    /// </summary>
    public void MakeReady(bool value)
    {
        // Scale is restored to 1 because HideObj and Car.HideAllBrokenDetails leave it at zero.
        transform.localScale = new Vector3(1f, 1f, 1f);
        startPosition = offset + transform.parent.position;
        transform.position = startPosition;

        col.enabled = false;
        col.enabled = true;

        if (value)
        {
            col.enabled = true;
        }
        else
        {
            col.enabled = false;
        }

        // With false, the collider stays off and TouchStart ignores the part.
        readyChangePosition = value;
    }
}
