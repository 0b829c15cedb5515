/*
 * Makes a sprite respond to EasyTouch touches on its own collider. A touch start raises
 * ObjTouchStart, cancels any return tween when turnBack is set, and begins following the pointer
 * when drag is set. A touch up raises ObjTouchUp, stops following and, with turnBack, tweens the
 * sprite back to ReturnPosition and raises Returned. While following, Update places the sprite
 * under the pointer each frame. MoveTo overrides both behaviours, and turn_off makes the touch
 * handlers ignore input.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class SpriteTouchHandler : MonoBehaviour
{
    [SerializeField] protected Camera cameraMain;
    [SerializeField] protected Transform ReturnPosition;
    [SerializeField] protected bool drag;
    [SerializeField] protected bool tap;
    [SerializeField] protected bool turnBack;
    [SerializeField] protected bool turn_off;
    [SerializeField] [Range(0f, 20f)] protected float speed;
    protected IEnumerator TransformPosition;
    private Tween tween;
    private bool follow;
    public System.Action<SpriteTouchHandler> ObjTouchStart;
    public System.Action<SpriteTouchHandler> ObjTouchUp;
    public System.Action<SpriteTouchHandler> Returned;
    public System.Action OnPosition;
    public float positionZ;

    private void Start()
    {
        if (cameraMain == null)
        {
            cameraMain = Camera.main;
        }
    }

    private void Update()
    {
        // The converted point's z is discarded in favour of positionZ, so the sprite keeps a fixed
        // depth while it follows the pointer.
        if (follow)
        {
            Vector3 temp = cameraMain.ScreenToWorldPoint(Input.mousePosition);
            transform.position = new Vector3(temp.x, temp.y, positionZ);
        }
    }

    protected virtual void OnEnable()
    {
        EasyTouch.On_TouchStart += TouchStart;
        EasyTouch.On_TouchUp += TouchUp;

        if (drag && TransformPosition == null)
        {
            TransformPosition = followFinger();
        }
    }

    protected virtual void OnDisable()
    {
        EasyTouch.On_TouchStart -= TouchStart;
        EasyTouch.On_TouchUp -= TouchUp;
    }

    protected virtual void TouchStart(Gesture gesture)
    {
        if (turn_off)
            return;
        // pickedObject is the object EasyTouch found under the touch. Every enabled handler
        // receives the static event, so this check lets only the touched sprite react.
        if (gesture.pickedObject == this.gameObject)
        {
            ObjTouchStart?.Invoke(this);
            if (turnBack)
            {
                if (tween != null)
                {
                    tween.Kill();
                    tween = null;
                }
            }
            if (drag)
            {
                follow = true;
            }
        }
    }

    protected virtual void TouchUp(Gesture gesture)
    {
        if (turn_off)
            return;
        if (gesture.pickedObject == this.gameObject)
        {
            ObjTouchUp?.Invoke(this);
            if (drag)
            {
                follow = false;
            }
            if (turnBack)
            {
                TurnBack();
            }
        }
    }

    public void TurnOff(bool state)
    {
        turn_off = state;
    }

    public void SwitchTurnBack(bool state)
    {
        turnBack = state;
    }

    public void SwitchDrag(bool state)
    {
        drag = state;
        // Turning drag off also drops any current follow and disables returning, so a released
        // sprite stays where it is.
        if (!state)
        {
            follow = false;
            turnBack = false;
        }
    }

    public virtual void TurnBack()
    {
        if (ReturnPosition != null)
        {
            // The target is ReturnPosition's world position at the depth positionZ.
            Vector3 temp = new Vector3(ReturnPosition.position.x, ReturnPosition.position.y, positionZ);

            tween = null;
            // SetSpeedBased makes speed a rate in units per second, so a sprite 10 units away at
            // speed 5 takes 2 seconds to return.
            tween = transform.DOMove(temp, speed).SetSpeedBased().OnComplete(() =>
            {
                Returned?.Invoke(this);
            });
        }
        else
        {
            print("ReturnPosition is null !!!");
        }
    }

    protected IEnumerator followFinger()
    {
        Debug.Log(cameraMain);
        if (cameraMain == null)
        {
            cameraMain = Camera.main;
        }

        while (true)
        {
            Vector3 temp = cameraMain.ScreenToWorldPoint(Input.mousePosition);
            transform.position = new Vector3(temp.x, temp.y, positionZ);
            yield return null;
        }
    }

    public void MoveTo(Vector3 position)
    {
        // Clearing follow and turnBack and killing the return tween keeps Update and TouchUp from
        // pulling the sprite away during the 3 s move.
        follow = false;
        turnBack = false;
        tween?.Kill();
        transform.DOMove(position, 3f).OnComplete(() =>
        {
            OnPosition?.Invoke();
        });
    }
}
