/*
 * Turns a wire piece a quarter turn when a touch is released on it, records on its PipingInfo
 * whether the new angle is one of the correct rotations, then raises PressPiping so a listener
 * such as PipingManager can test the whole level. Enable lets that listener freeze the piece once
 * the level is solved.
 */
using UnityEngine;
using DG.Tweening;
using System;
using Workshop;

public class PipingController : SpriteTouchHandler
{
    private PipingInfo pipingInfo;

    private Tweener tweener;

    public Action PressPiping;

    public bool Enable;

    public GameObject splashPrefab;
    
    private GameObject splash;
    
    protected override void OnEnable()
    {
        // подпишемся на метод исполняющийся когда происходит нажатие на спрайт
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        // отпишемся от метода исполняющегося когда происходит нажатие на спрайт,
        // чтобы не происходило утечек памяти
        base.OnDisable();
    }

    // Start is called before the first frame update
    private void Start()
    {
        Enable = true;
        pipingInfo = GetComponent<PipingInfo>();
    }

    protected override void TouchUp(Gesture gesture)
    {
        // The gesture may have picked another object, so only a release over this piece while
        // Enable is set turns it.
        if(gesture.pickedObject == gameObject && Enable)
        {
            Rotation();
        }
    }

    /// <summary>
    /// Поворот думбы
    /// </summary>
    private void Rotation()
    {
        var newValue = transform.localRotation.eulerAngles;
        // The Z angle is rounded to a whole degree (and 360 to 0) before adding 90, so tiny float
        // drift from earlier tweens does not build up; 269.99 becomes 360.
        newValue = new Vector3(newValue.x, newValue.y, Mathf.RoundToInt(newValue.z) % 360 + 90);
        // The first tap has no tweener yet; after that, a tap while the previous 0.1 s turn is
        // still playing does nothing.
        if (tweener == null)
        {            
            int rightPositionLength = pipingInfo.rightPositionList.Count;
            for (int i = 0; i < rightPositionLength; i++)
            {
                // The match is made against the target angle, so RightPosition describes the piece
                // after this turn: a piece at 180 whose correct rotation is 270 becomes right on
                // this tap. With an empty list RightPosition stays as it was.
                if (pipingInfo.rightPositionList[i] == Quaternion.Euler(newValue))
                {
                    pipingInfo.RightPosition = true;
                    // At age 2 a solved piece gets a splash and loses its collider, so it can no
                    // longer be turned away from the right angle.
                    if (LevelWorkshopController.Instance.GetAge() == 2)
                    {
                        splash = Instantiate(splashPrefab, gameObject.transform);
                        splash.transform.localPosition = Vector3.zero;
                        gameObject.GetComponent<BoxCollider2D>().enabled = false;
                    }
                    break;
                }
                else
                    pipingInfo.RightPosition = false;
            }
            // PressPiping fires right after the tween starts, before the turn is visible, so the
            // level check already sees the new RightPosition.
            tweener = transform.DORotate(newValue, 0.1f);
            if (PressPiping != null)
                PressPiping.Invoke();
        }
        else if (!tweener.IsPlaying())
        {
            int rightPositionLength = pipingInfo.rightPositionList.Count;
            for (int i = 0; i < rightPositionLength; i++)
            {
                if (pipingInfo.rightPositionList[i] == Quaternion.Euler(newValue))
                {
                    pipingInfo.RightPosition = true;
                    if (LevelWorkshopController.Instance.GetAge() == 2)
                    {
                        splash = Instantiate(splashPrefab, gameObject.transform);
                        splash.transform.localPosition = Vector3.zero;
                        gameObject.GetComponent<BoxCollider2D>().enabled = false;
                    }
                    break;
                }
                else
                    pipingInfo.RightPosition = false;
            }
            tweener = transform.DORotate(newValue, 0.1f);
            if (PressPiping != null)
                PressPiping.Invoke();
        }
    }
}
