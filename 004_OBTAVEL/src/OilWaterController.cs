/*
 * Handles one draggable item of a WaterOil kind. While a finger holds it, Update makes it follow
 * the pointer. On release it passes its type to PositionCheck so a listener can decide whether it
 * landed in place. Once AtPosition is set, touches are ignored. Awake records the local position
 * and scale so that BackToPanel can snap the item home and TurnBack can tween it home.
 */
using DG.Tweening;
using OBTAVEL;
using System;
using UnityEngine;

public class OilWaterController : SpriteTouchHandler
{
    private Vector3 startScale;
    private Tweener tweener;
    /// <summary>
    /// Stored in the parent's local space, so both return methods go back relative to the parent.
    /// </summary>
    private Vector3 startLockalPosition;
    public WaterOil type;
    public Action<WaterOil> PositionCheck;
    public bool AtPosition;
    private bool focus;

    private void Awake()
    {
        TransformPosition = followFinger();
        startScale = transform.localScale;
        startLockalPosition = transform.localPosition;
    }

    protected override void TouchStart(Gesture gesture)
    {
        // Grabbing the item pauses any return tween, so the tween and the finger do not move it at
        // the same time.
        if (gesture.pickedObject == gameObject && !AtPosition)
        {
            if (tweener != null && tweener.IsPlaying())
            {
                tweener.Pause();
                tweener = null;
            }
            focus = true;
        }
    }

    protected override void TouchUp(Gesture gesture)
    {
        if (gesture.pickedObject == gameObject && !AtPosition)
        {
            focus = false;
            if (PositionCheck != null)
            {
                PositionCheck(type);
            }
        }
    }

    public void BackToPanel()
    {
        transform.localPosition = startLockalPosition;
        transform.localScale = startScale;
        AtPosition = false;
    }

    private void DragStart()
    {
        if (TransformPosition != null)
        {
            StartCoroutine(TransformPosition);
        }
    }

    private void DragStop()
    {
        if (TransformPosition != null)
        {
            StopCoroutine(TransformPosition);
        }
    }

    private void Update()
    {
        if (focus)
        {
            Vector3 pos = cameraMain.ScreenToWorldPoint(Input.mousePosition);
            pos.z = positionZ;
            transform.position = pos;
        }
    }

    public void TurnBack()
    {
        // SetSpeedBased turns 5 into a speed in units per second rather than a duration, so the
        // return takes longer the farther away the item is.
        tweener = transform.DOLocalMove(startLockalPosition, 5).SetSpeedBased();
    }
}
