/*
 * Starts the parting scene and runs its small state machine. Start plays the music and voice
 * clips, shows the finger hint only when the stored age is 2, and drops the metal plate ten
 * sorting orders. One second later it sets STATE_START. That state restores the plate's order,
 * slides the plate in from the left and moves on to STATE_SLICING. STATE_END arrives through
 * SetState, hides the hint and loads the welding scene.
 */
using System;
using UnityEngine;
using OBTAVEL.Audio;
using DG.Tweening;
using OBTAVEL;

public class PartingController : MonoBehaviour
{
    [SerializeField] private Transform _metalPlate;
    [SerializeField] private GameObject gmFingerHint;
    private bool _startGame = false;
    private bool fingerHint = false;
    private int age;

    private Enumerators.PartingStates _state;
    private delegate void OnStateChanged(Enumerators.PartingStates state);
    private event OnStateChanged OnStateChangedEvent;

    private Enumerators.PartingStates State
    {
        get { return _state; }
        // The setter calls the event directly, so any assignment made before the handler is
        // subscribed throws a NullReferenceException.
        set
        {
            _state = value;
            OnStateChangedEvent(value);
        }
    }

    private void Start()
    {
        AudioController.Release();
        AudioController.PlayMusic("BGExcavators");
        AudioController.PlaySound("more");
        // The returned clip length sets the timing of the follow-up voice line, which starts three
        // seconds after this one ends.
        float delay = AudioController.PlaySound("p-128", StreamGroup.VOICE, 1f, false);

        age = OBTAVEL.BufferManager.GetVar<int>(BufferManagerData.Vars.Age);
        if (age == 2) fingerHint = true;
        DOVirtual.DelayedCall(delay + 3, () =>
        {
            AudioController.PlaySound("p-130", StreamGroup.VOICE, 1f, false);
        });

        OnStateChangedEvent += OnStateChangedHandler;

        // Rounding to one decimal catches 4:3 screens: an aspect of 1.333 rounds to 1.3.
        if(System.Math.Round(Camera.main.aspect, 1) == 1.3)
            Camera.main.orthographicSize = 7.15f;

        _startGame = true;
        // Paired with the +10 in STATE_START, so the plate's net sorting order is unchanged once
        // the game starts.
        RaiseOrder(_metalPlate, -10);
        if (fingerHint) gmFingerHint.SetActive(true);

        DOVirtual.DelayedCall(1, () =>
        {
            State = Enumerators.PartingStates.STATE_START;
        });
    }

    private void Update()
    {

    }

    public void SetState(Enumerators.PartingStates state)
    {
        State = state;
    }

    private void OnStateChangedHandler(Enumerators.PartingStates state)
    {
        switch (state)
        {
            case Enumerators.PartingStates.STATE_START:

                RaiseOrder(_metalPlate, 10);

                _startGame = false;
                _metalPlate.position = new Vector3(-13f, -1.15F, 0f);
                _metalPlate.DOMoveX(-6.18f, 2f);
                // This nested assignment calls the handler again synchronously, and STATE_SLICING
                // has no case, so nothing more happens.
                State = Enumerators.PartingStates.STATE_SLICING;
                break;

            case Enumerators.PartingStates.STATE_END:
                print(Enumerators.PartingStates.STATE_END);
                gmFingerHint.GetComponent<LevelPartingFinger>().StopFingers();
                gmFingerHint.SetActive(false);
                SceneLoader.SwitchToScene(OBTAVEL.Scenes.Level_Welding);
                break;
        }
    }

    /// <summary>
    /// Works through the hierarchy depth-first, children before their parent, shifting every
    /// SpriteRenderer found by the same delta.
    /// </summary>
    private void RaiseOrder(Transform objectTransform, int raiseDelta)
    {
        int childCount = objectTransform.childCount;
        if (childCount > 0)
        {
            for (int i = 0; i < childCount; i++)
            {
                RaiseOrder(objectTransform.GetChild(i), raiseDelta);
            }
        }

        SpriteRenderer spriteRenderer = objectTransform.GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
            spriteRenderer.sortingOrder += raiseDelta;
    }
}
