/*
 * Prepares the duck scene's car and ends that game. It shows the hood animator and engine sprite
 * for the car's colour, then opens the hood. It also turns DuckController.DuckTaken into
 * GameOverEvent plus the two particle effects. GameManager calls StartLevel and listens for
 * GameOverEvent.
 */
using System;
using UnityEngine;
using Workshop;

public class DuckManager : MonoBehaviour
{
    public System.Action GameOverEvent;

    [SerializeField]
    private SpriteRenderer brokenMotorCarColor;

    [SerializeField]
    private Animator hood;

    [SerializeField]
    private Sprite[] spritesCarColours;

    [SerializeField]
    private Animator[] animsHoods;
    [SerializeField]
    private ParticleSystem wellDone;
    [SerializeField]
    private ParticleSystem stars;

    [SerializeField]
    private EasyTouch easyTouch;

    void Start()
    {
        // EasyTouch's 2D picking is turned off, and the duck does its own Physics2D point test.
        easyTouch.enable2D = false;
    }

    void Update()
    {
        
    }

    private void OnEnable()
    {
        DuckController.DuckTaken += On_DuckTaken;
    }
   
    private void OnDisable()
    {
        DuckController.DuckTaken -= On_DuckTaken;
    }

    private void On_DuckTaken()
    {
        FinishGame();
    }

    public void StartLevel()
    {
        // Without the road controller the car is shown green.
        if(MainRoadAndWorkshopController.Instance != null) {
            SetHood(MainRoadAndWorkshopController.Instance.carColourCollision);
        }
        else {
            SetHood("green");
        }
        OpenHood();
    }

    public void OpenHood()
    {
        hood.SetTrigger("open");
    }

    private void CloseHood()
    {
        OBTAVEL.AudioController.PlaySound("CloseHood", OBTAVEL.StreamGroup.FX);
        hood.SetTrigger("close");
    }

    /// <summary>
    /// Hides the previously active hood and shows the given one. It becomes the target of OpenHood
    /// and CloseHood.
    /// </summary>
    private void SetColorHood(Sprite color, Animator hood)
    {
        brokenMotorCarColor.sprite = color;
        if (this.hood != null)
            this.hood.gameObject.SetActive(false);
        hood.gameObject.SetActive(true);
        this.hood = hood;
    }

    public void SetHood(string colour)
    {
        // Colours are matched by prefix, and the arrays are ordered orange, blue, green, red. For
        // example, "blue…" picks index 1. Any other colour leaves the current hood as it is.
        if (colour.StartsWith("orange"))
            SetColorHood(spritesCarColours[0], animsHoods[0]);
        else if (colour.StartsWith("blue"))
            SetColorHood(spritesCarColours[1], animsHoods[1]);
        else if (colour.StartsWith("green"))
            SetColorHood(spritesCarColours[2], animsHoods[2]);
        else if (colour.StartsWith("red"))
            SetColorHood(spritesCarColours[3], animsHoods[3]);
    }

    private void FinishGame()
    {
        GameOverEvent?.Invoke();
        wellDone.Play();
        stars.Play();
    }
}
