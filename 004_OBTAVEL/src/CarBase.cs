/*
 * Drives a car body along the X axis between three scene points and plays its Spine animations.
 * Start snaps the body to the start point, GetCar tweens it to the parking point and raises Order
 * on arrival, and MoveAway tweens it to the finish point, runs an optional callback, snaps it back
 * to start and raises CarLeft. Subclasses override these steps and use the protected helpers to
 * swap Spine attachments, tint body slots from a named palette and pick random skins. The driver
 * methods forward to the Driver component so they can be wired up as inspector events.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using OBTAVEL;
using Spine.Unity;

public class CarBase : MonoBehaviour
{
    /// <summary>
    /// Spine slot names for the intact body parts; each name is also the name of the attachment
    /// shown in that slot.
    /// </summary>
    protected const string bottom = "nuz";
    protected const string trunk = "Krulo zadne";
    protected const string hood = "Krulo verx";
    protected const string door = "Dveri";
    protected const string roof = "dax";

    /// <summary>
    /// Slot names for the damaged variants; the window slot sits with them and is cleared together
    /// with them by the workshop car.
    /// </summary>
    protected const string brokenBottom = "polomka nuz";
    protected const string brokenHood = "Krulo verx polomka";
    protected const string brokenTrunk = "Krulo zadne verx polomka";
    protected const string brokenRoof = "dax verx polomka";
    protected const string brokenDoor = "Dveri polomka";
    protected const string window = "vikno bokove";

    /// <summary>
    /// Palette used by SetColor. Components are written in the 0–255 range and divided by 255 into
    /// Unity's 0–1 range, so red becomes about (1, 0.25, 0.15, 1).
    /// </summary>
    protected Dictionary<string, Color> color_dict = new Dictionary<string, Color>()
    {
        { "red", new Color(255f / 255f, 65f / 255f, 38f / 255f, 255f / 255f) },
        { "yellow", new Color(255f / 255f, 244f / 255f, 51f / 255f, 255f / 255f) },
        { "green", new Color(115f / 255f, 248f / 255f , 52f / 255f, 255f / 255f) },
        { "orange", new Color(243f / 255f, 151f / 255f, 49f / 255f, 255f / 255f) },
        { "purple", new Color(167f / 255f, 38f / 255f, 255f / 255f, 255f / 255f) },
        { "grey", new Color(89f / 255f, 89f / 255f, 89f / 255f, 255f / 255f) },
        { "blue", new Color(9f / 255f, 0f / 255f , 221f / 255f, 255f / 255f) },
    };
    
    /// <summary>
    /// Both arrays hold five names in matching order; SetColor takes the length of the first to
    /// index the second.
    /// </summary>
    string[] BrokenDetails = new string[] { brokenBottom, brokenTrunk, brokenHood, brokenRoof, brokenDoor };
    string[] WholeDetails = new string[] { bottom, trunk, hood, roof, door };

    [SerializeField] protected Transform carTransform;
    [SerializeField] protected Spine.Unity.SkeletonAnimation carAnimation;
    [SerializeField] protected Driver driver;

    [SerializeField] protected Transform start;
    [SerializeField] protected Transform finish;
    [SerializeField] protected Transform parking;

    /// <summary>
    /// Units per second when a tween is speed-based, otherwise the tween's duration in seconds.
    /// </summary>
    [SerializeField] protected float speed;

    /// <summary>
    /// Key into color_dict used by the parameterless SetColor; a name missing from the dictionary
    /// leaves the colours unchanged.
    /// </summary>
    [SerializeField] protected string color;

    /// <summary>
    /// Order fires when the car reaches parking; CarLeft fires after the car has been put back at
    /// start at the end of MoveAway.
    /// </summary>
    public Action Order, CarLeft;
    public delegate void Сompletion();

    //сам кузов машины
    public Transform CarTransform
    {
        get
        {
            return carTransform;
        }
    }


    #region mono
    /// <summary>
    /// Places the body at start before any tween, so GetCar always drives from the same X. Y and Z
    /// keep the start point's values, because the later tweens move only X.
    /// </summary>
    protected virtual void Start()
    {
        if (CarTransform != null)
        {
            CarTransform.position = start.position;
        }
        else
        {
            print("CarTaransform is null!");
        }

        if (driver != null)
        {
            driver.AssignRandomDriver();
        }
        else
        {
            print("Driver is null!");
        }
    }
    #endregion mono

    /// <summary>
    /// Lets GetCar be run from the component's context menu in the editor, using the default clip
    /// names.
    /// </summary>
    [ContextMenu("Get car")]
    public virtual void GetCar()
    {
        GetCar("Riding", "Stopping");
    }

    /// <summary>
    /// Машина подьезжает к магазину
    /// </summary>
    /// <param name="ridingType"></param>
    /// <param name="stoppingType"></param>
    /// <param name="setSpeedBased"></param>
    public virtual void GetCar(string ridingType, string stoppingType, bool setSpeedBased = true)
    {
        AudioController.PlaySound("GetCar", StreamGroup.FX);
        // The riding clip loops on track 0 until the arrival callback replaces it with the
        // non-looping stopping clip.
        carAnimation.state.SetAnimation(0, ridingType, true);
        // With speed-based timing, a parking point 10 units away at speed 5 takes 2 s; without it,
        // the trip always takes speed seconds, whatever the distance.
        if (setSpeedBased)
        {

            CarTransform.DOMoveX(parking.transform.position.x, speed).SetSpeedBased().OnComplete(delegate
            {
                carAnimation.state.SetAnimation(0, stoppingType, false);
                // Order is raised right after the stopping clip starts, not after it finishes.
                MakeOrder();
            });
        }
        else
        {
            CarTransform.DOMoveX(parking.transform.position.x, speed).OnComplete(delegate
            {
                carAnimation.state.SetAnimation(0, stoppingType, false);
                MakeOrder();
            });
        }
    }
    [ContextMenu("Move away")]
    public virtual void MoveAway()
    {
        MoveAway("Riding");
    }


    /// <summary>
    /// Убираем машину в конечную точку, что бы грузанула новая машина
    /// </summary>
    /// <param name="ridingType"></param>
    /// <param name="method"></param>
    public virtual void MoveAway(string ridingType, Сompletion method = null)
    {
       
        AudioController.PlaySound("GetCar", StreamGroup.FX);
        carAnimation.state.SetAnimation(0, ridingType, true);
        // Always speed-based here, unlike GetCar.
        CarTransform.DOMoveX(finish.transform.position.x, speed).SetSpeedBased().OnComplete(delegate
        {
            // The caller's callback runs before the car is snapped back to start and before
            // CarLeft fires.
            if (method != null)
            {
                method();
            }
            transformPositionCarStartPoint();
        });
    }

    /// <summary>
    /// Teleports the body to start so the next GetCar begins there, then notifies CarLeft
    /// listeners.
    /// </summary>
    private void transformPositionCarStartPoint()
    {
        CarTransform.transform.position = start.transform.position;

        if (CarLeft != null)
            CarLeft();
    }
    /// <summary>
    /// Дергается при достижении магазина
    /// </summary>
    protected virtual void MakeOrder()
    {
        if (Order != null)
            Order();
    }


    #region animation
    /// <summary>
    /// Thin wrappers over the skeleton and track 0 for subclasses.
    /// </summary>
    protected void SetAttachment (string slotName, string attachmentName)
    {
        carAnimation.skeleton.SetAttachment(slotName, attachmentName);
    }

    protected void SetAnimation (string animationName, bool loop)
    {
        carAnimation.state.SetAnimation(0, animationName, loop);
    }
    /// <summary>
    /// Clears track 0, so nothing plays on it until SetAnimation is called again.
    /// </summary>
    public void ResetAnimation()
    {
        carAnimation.state.ClearTrack(0);
    }
    #endregion animation

    /// <summary>
    /// Назначаем случайный скин
    /// </summary>
    protected virtual void AssignRandomCar()
    {
        // Integer Random.Range excludes its upper bound, so carDetails is 1 or 2 and the colour
        // index runs from 0 to 7. The skin name joins "Car", that number and the CarColor name,
        // and it must match a skin in the skeleton data.
        int carDetails = UnityEngine.Random.Range(1, 3);
        CarColor color = (CarColor)UnityEngine.Random.Range(0, 8);
        carAnimation.skeleton.SetSkin("Car" + carDetails + color.ToString());
    }

    private void wheelSpeed(float value)
    {
        // timeScale scales all Spine playback on this skeleton, not only the wheels.
        carAnimation.timeScale = value;
        print(value);
    }

    protected void SetColor()
    {
        SetColor(color);
    }

    /// <summary>
    /// Tints only the slots named in WholeDetails, so the broken-variant slots keep their own
    /// colours. An unknown colorName does nothing.
    /// </summary>
    protected void SetColor(string colorName)
    {
        if (color_dict.TryGetValue(colorName, out Color col))
        {
            foreach(Spine.Slot sl in carAnimation.skeleton.Slots)
            {
                for (int i = 0; i < BrokenDetails.Length; i++)
                {
                    if (sl.Data.name == WholeDetails[i])
                    {
                        sl.SetColor(col);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Добавляем в инспекторе ссылку в методах ивент
    /// </summary>
    public void SadDriverInCar()
    {
        driver.SadDriverInCar();
    }

    /// <summary>
    /// Добавляем в инспекторе ссылку в методах ивент
    /// </summary>
    public void HappyDriverInCar()
    {
        driver.HappyDriverInCar();
    }
    /// <summary>
    /// Добавляем в инспекторе ссылку в методах ивент
    /// </summary>
    public void DriverWaving()
    {
        driver.HandWaving();
    }
}
