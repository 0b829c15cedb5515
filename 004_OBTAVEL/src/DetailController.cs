/*
 * Drives one draggable engine part in a repair puzzle. It switches between an intact and a broken
 * sprite, follows the pointer while Focus is set, and reports finger down, finger up and arrival
 * home through Action callbacks that a manager subscribes to. Touches are ignored until the
 * manager sets PlayPazleGame. Start records the home position that TurnBack, TurnBackImmediatly
 * and TurnBackAsNew all return to. HideObj shrinks the part toward a target and marks it hidden
 * until TurnBackAsNew restores it.
 */
using DG.Tweening;
using OBTAVEL;
using System;
using UnityEngine;

public class DetailController : SpriteTouchHandler
{
    [SerializeField]
    private Sprite newDetail;
    [SerializeField]
    private Sprite brokenDetail;
    [SerializeField]
    private string detailName;

    /// <summary>
    /// Start looks this up, but AssignDetail also fetches it when null, because the manager can
    /// call AssignDetail before Start has run.
    /// </summary>
    private SpriteRenderer ren;
    /// <summary>
    /// Holds the running return tween so a new touch can pause it. It is cleared when the tween
    /// completes or when a touch interrupts it.
    /// </summary>
    private Tweener tweener;
    private Vector3 startPosition;
    /// <summary>
    /// Set by HideObj and cleared only by TurnBackAsNew, so a trashed part stays hidden until its
    /// replacement is fitted.
    /// </summary>
    private bool hide;
    private bool broken;
    private bool playPazleGame;

    /// <summary>
    /// While true, Update moves the part to the pointer every frame. The manager sets it on finger
    /// down and TouchUp clears it.
    /// </summary>
    private bool focus;

    public bool Hide
    {
        get { return hide; }
    }

    public bool Focus
    {
        get
        {
            return focus;
        }

        set
        {
            focus = value;
        }
    }

    public bool PlayPazleGame
    {
        get
        {
            return playPazleGame;
        }

        set
        {
            playPazleGame = value;
        }
    }

    public string DetailName
    {
        get { return detailName; }
    }

    public Vector3 StartPosition
    {
        get
        {
            return startPosition;
        }
    }

    public bool Broken
    {
        get
        {
            return broken;
        }

        set
        {
            broken = value;
        }
    }

    /// <summary>
    /// Each callback receives this part and is null-checked before it is invoked, so none has to be
    /// attached.
    /// </summary>
    public Action<DetailController> FingerUp;
    public Action<DetailController> FingerDown;
    public Action<DetailController> DetailTurnBack;

    private void Start()
    {
        ren = GetComponent<SpriteRenderer>();
        // Captured once from the scene placement, so later moves never change the home position.
        startPosition = transform.position;
        TransformPosition = followFinger();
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
        // The gesture must have picked this very object, and the manager must have enabled the
        // puzzle for this part.
        if (playPazleGame && gesture.pickedObject == gameObject)
        {
            // Pausing, rather than completing, the return tween lets the player grab the part
            // mid-flight without its OnComplete running. That callback would reset the sorting
            // order and raise DetailTurnBack.
            if (tweener != null && tweener.IsPlaying())
            {
                tweener.Pause();
                tweener = null;
            }
            // Order 2 draws the held part above the others. The return tween sets it back to 0.
            ren.sortingOrder = 2;

            if (FingerDown != null)
            {
                FingerDown(this);
            }
        }
    }

    protected override void TouchUp(Gesture gesture)
    {
        if (playPazleGame && gesture.pickedObject == gameObject)
        {
            // Following stops before FingerUp runs, so the handler sees the part fixed at its
            // release point.
            focus = false;
            if (FingerUp != null)
            {
                FingerUp(this);
            }
        }
    }



    public override void TurnBack()
    {
        // The duration is distance divided by speed, which keeps the return speed constant: 6
        // units at speed 3 take 2 seconds. During the move z is held at positionZ, then OnComplete
        // snaps to startPosition, including its z.
        tweener = transform.DOMove(new Vector3(startPosition.x, startPosition.y, positionZ),
            Vector2.Distance(transform.position, startPosition) / speed).OnComplete(() =>
            {
                transform.position = startPosition;
                ren.sortingOrder = 0;
                tweener = null;
                if (DetailTurnBack != null)
                {
                    DetailTurnBack(this);
                }
            });
    }

    public void TurnBackImmediatly()
    {
        // Jumps home with no tween and no DetailTurnBack callback, keeping positionZ as z.
        transform.position = new Vector3(startPosition.x, startPosition.y, positionZ);
    }

    /// <summary>
    /// Over 1 second the part moves to pos and shrinks to near zero. After that it jumps home but
    /// stays tiny, so it is invisible until TurnBackAsNew resets its scale.
    /// </summary>
    public void HideObj(Vector3 pos)
    {
        hide = true;
        transform.DOMove(pos, 1);
        transform.DOScale(new Vector3(0.001f, 0.001f, 0.001f), 1).OnComplete(() =>
        {
            TurnBackImmediatly();
        });
    }

    public void AssignDetail(bool state)
    {
        // The flag and the sprite are set together, so the look always matches Broken.
        broken = state;
        if (ren == null)
        {
            ren = GetComponent<SpriteRenderer>();
        }
        if (state)
        {
            ren.sprite = brokenDetail;
        }
        else
        {
            ren.sprite = newDetail;
        }
    }

    public void TurnBackAsNew()
    {
        // Undoes HideObj and a drag together: the puzzle is disabled, the part is unhidden and
        // given the intact sprite, and its home position and unit scale are restored.
        playPazleGame = false;
        hide = false;
        ren.sortingOrder = 0;
        ren.sprite = newDetail;
        transform.position = startPosition;
        transform.localScale = new Vector3(1, 1, 1);
    }

    private void Update()
    {
        if (focus)
        {
            // The z value is overwritten with positionZ, so the part stays on its drawing plane
            // whatever the camera depth.
            Vector3 pos = cameraMain.ScreenToWorldPoint(Input.mousePosition);
            pos.z = positionZ;
            transform.position = pos;
        }
    }
}
