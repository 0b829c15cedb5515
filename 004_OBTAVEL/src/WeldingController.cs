/*
 * Runs a ship-welding mini-game: the player picks a part, a welding machine animation carries it
 * to the hole whose name ends in the same character, and once every hole sprite is shown the scene
 * switches to the painting level. The stored age picks the mode: at 2, one tap on a part also
 * picks its hole and a finger hint is shown; at 5, the player taps a part and then a hole.
 * Assigning State raises OnStateChangedEvent, whose handler chains timed DOTween calls, while
 * Update reads taps and Audio plays voice prompts.
 */
using System.Collections.Generic;
using OBTAVEL;
using DG.Tweening;
using UnityEngine;

public class WeldingController : MonoBehaviour
{
    /// <summary>
    /// Each child is a selectable part; child i also gets entry i in _shipPartsColliders and the
    /// trigger part_(i+1), so the order of the children matters.
    /// </summary>
    [SerializeField] private Transform _shipParts;
    /// <summary>
    /// Each child is a target hole; an enabled SpriteRenderer marks it as filled, and once all are
    /// enabled the game ends.
    /// </summary>
    [SerializeField] private Transform _shipHoles;
    /// <summary>
    /// Child 1 is shown while the machine holds the part and child 0 while it welds.
    /// </summary>
    [SerializeField] private Transform _weldingSting;
    List<Collider2D> _shipPartsColliders;
    private Transform _currentPart;
    private Transform _currentHole;    

    /// <summary>
    /// Raised with no arguments in the two-year mode each time a part is tapped, before the part
    /// colliders are disabled.
    /// </summary>
    public static event LevelParting.Callback takePart;

    [SerializeField] GameObject gmFingerHint;


    private Enumerators.WeldingStates _state;
    private Enumerators.Age _ageStates;
    private Enumerators.AudioStatesWelding _audioStates;

    private Tween _audio;
    bool hintDone;
    bool fingerHint = false;


    /// <summary>
    /// Counts finished welds; Audio stops playing prompts once this reaches 2.
    /// </summary>
    int _countIteration;
    delegate void OnStateChanged(Enumerators.WeldingStates state); // Делегат для создания события по изменению состояние элемента
    event OnStateChanged OnStateChangedEvent;

    [SerializeField] private Animator _weldingMachineAnimator;
    /// <summary>
    /// Maps a part's child name to its animator trigger, so the third child maps to part_3.
    /// </summary>
    Dictionary<string, string> _animatorTriggers = new Dictionary<string, string>();

    Enumerators.WeldingStates State
    {
        get { return _state; }
        set
        {
            // Every assignment, even of the same value, raises the event; the handler is attached
            // in Start before the first assignment, and an earlier assignment would throw because
            // the event would still be null.
            _state = value;
            OnStateChangedEvent(value);
        }
    }
    void Start()
    {
        OBTAVEL.Audio.AudioControllerBase.Release(false);
        OBTAVEL.Audio.AudioControllerBase.PlayMusic("BGExcavators", 1f, true);
        AudioController.PlaySound("Byldozer", StreamGroup.FX, 1f, true);

        AudioController.PlaySound("more", StreamGroup.FX, 1f, true);

        _shipPartsColliders = new List<Collider2D>();
        OnStateChangedEvent += (OnStateChangedHandler);
        // The delay is the value PlaySound returns for the intro line plus 0.5 s; only then does
        // Audio get the flag to play the choose-a-part prompt.
        DOVirtual.DelayedCall(AudioController.PlaySound("p-93", StreamGroup.VOICE, 1f, false) + 0.5f, delegate { _audioStates = Enumerators.AudioStatesWelding.STATE_CHOISE_PART; });


        if (BufferManager.GetVar<int>(BufferManagerData.Vars.Age) == 2)
        {
            _ageStates = Enumerators.Age.STATE_TWO_YEARS;
            fingerHint = true;
        }

        // Any other stored age leaves _ageStates at its default value.
        if (BufferManager.GetVar<int>(BufferManagerData.Vars.Age) == 5)
        {
            _ageStates = Enumerators.Age.STATE_FIVE_YEARS;
        }
        
        for (int i = 0; i < _shipParts.childCount; i++)
            _shipPartsColliders.Add(_shipParts.GetChild(i).gameObject.GetComponent<Collider2D>());

        for (int i = 0; i < _shipParts.childCount; i++)
            _animatorTriggers.Add(_shipParts.GetChild(i).name, "part_" + (i + 1));


        // A 4:3 screen has an aspect of 1.333, which rounds to 1.3 and gets the larger
        // orthographic size; 16:9 at 1.78 rounds to 1.8 and keeps the scene's size.
        if (System.Math.Round(Camera.main.aspect,1) == 1.3) 
        {
            Camera.main.orthographicSize = 7.15f;
        }


        if (fingerHint)
        {
            gmFingerHint.SetActive(true);
        }

        State = Enumerators.WeldingStates.STATE_CHOICE_PART;
    }


    /// <summary>
    /// True enables every part collider and false disables them; the two-year mode disables them
    /// during the weld so a tap cannot pick another part.
    /// </summary>
    void DeActivateShipParts(bool activate)
    {
        for (int i = 0; i < _shipParts.childCount; i++)        
            _shipPartsColliders[i].enabled = activate;

    }


    private void OnStateChangedHandler(Enumerators.WeldingStates state)
    {
        switch (state)
        {
            case Enumerators.WeldingStates.STATE_PLAING_ANIMATION:

                // The current part must be set before this state is entered: its name picks the
                // trigger and its sibling index picks the clip names.
                _weldingMachineAnimator.SetTrigger(_animatorTriggers[_currentPart.name]);

                // Следим за выбранным элементом, таким образом проигрывая анимацию 
                DOVirtual.DelayedCall(_weldingMachineAnimator.GetCurrentClipLength("s" + (_currentPart.GetSiblingIndex() + 1) + "_a") + 0.8f, delegate
                {
                    Debug.Log("Подъехал");
                    _currentPart.gameObject.SetActive(false);
                    _weldingSting.GetChild(1).gameObject.SetActive(true);

                    DOVirtual.DelayedCall(_weldingMachineAnimator.GetCurrentClipLength("s" + (_currentPart.GetSiblingIndex() + 1) + "_b"), delegate
                    {
                        Debug.Log("Взял");
                        _weldingSting.GetChild(1).gameObject.SetActive(false);
                        AudioController.PlaySound("Sxvatil detali magnitom", StreamGroup.FX, 1f, false);
                        // Taking 0.15 s off here and waiting 0.15 s below shows the hole sprite
                        // just before clip c ends, so welding starts as it ends.
                        DOVirtual.DelayedCall(_weldingMachineAnimator.GetCurrentClipLength("s" + (_currentPart.GetSiblingIndex() + 1) + "_c") - 0.15f, delegate
                        {
                            Debug.Log("Поставил");
                            AudioController.PlaySound("Sxvatil detali magnitom", StreamGroup.FX, 1f, false);
                            _currentHole.GetComponent<SpriteRenderer>().enabled = true;

                            DOVirtual.DelayedCall(0.15f, delegate
                            {
                                Debug.Log("Начал варить");
                                _weldingSting.GetChild(0).gameObject.SetActive(true);
                                AudioController.PlaySound("svarka", StreamGroup.FX, 1f, true);

                                DOVirtual.DelayedCall(_weldingMachineAnimator.GetCurrentClipLength("s" + (_currentPart.GetSiblingIndex() + 1) + "_d"), delegate
                                {
                                    Debug.Log("Закончил варить");
                                    AudioController.StopSound("svarka");
                                    _weldingSting.GetChild(0).gameObject.SetActive(false);
                                    _countIteration++;                                                                                                                      

                                    // Cleared only after every use of its sibling index above; in
                                    // the five-year mode a hole tap then does nothing until a new
                                    // part is tapped.
                                    _currentPart = null;

                                    // Any hole whose sprite is still hidden sends State back to
                                    // part choice, and parts are re-enabled 1.5 s later; only when
                                    // every hole is filled does the loop fall through to game
                                    // over.
                                    for (int i = 0; i < _shipHoles.childCount; i++)
                                    {
                                        if (!_shipHoles.GetChild(i).GetComponent<SpriteRenderer>().enabled)
                                        {
                                            State = Enumerators.WeldingStates.STATE_CHOICE_PART;

                                            DOVirtual.DelayedCall(1.5f, delegate { DeActivateShipParts(true); });
                                            return;
                                        }

                                    }


                                    

                                    Debug.Log("GameOver2");
                                    // The handler has no case for this state; Update switches the
                                    // scene on a later frame.
                                    State = Enumerators.WeldingStates.STATE_GAME_OVER;

                                    _audioStates = Enumerators.AudioStatesWelding.STATE_NONE;
                                });
                            });
                        });
                    });
                });

                break;



        }
    }


    void Audio()
    {
        // Plays prompts only for the first two welds and only in STATE_CHOICE_PART, and resets
        // _audioStates before playing so each flag yields one prompt.
        if (_countIteration >= 2)
        {
            return;
        }
        switch (_ageStates)
        {
            case Enumerators.Age.STATE_TWO_YEARS:
                switch (State)
                {
                    case Enumerators.WeldingStates.STATE_CHOICE_PART:

                        if (_audioStates == Enumerators.AudioStatesWelding.STATE_CHOISE_PART)
                        {
                            _audioStates = Enumerators.AudioStatesWelding.STATE_NONE;

                            // Releasing the voice group cuts any line still playing before the
                            // prompt starts.
                            AudioController.GetGroup(StreamGroup.VOICE).Release();
                            _audio = DOVirtual.DelayedCall(AudioController.PlaySound("p-94", StreamGroup.VOICE, 1f, false) + 0.5f, delegate
                            {
                                
                            });
                        }
                        break;
                }
                break;
            case Enumerators.Age.STATE_FIVE_YEARS:
                switch (State)
                {
                    case Enumerators.WeldingStates.STATE_CHOICE_PART:

                        if (_audioStates == Enumerators.AudioStatesWelding.STATE_CHOISE_PART)
                        {
                            _audioStates = Enumerators.AudioStatesWelding.STATE_NONE;

                            AudioController.GetGroup(StreamGroup.VOICE).Release();
                            _audio = DOVirtual.DelayedCall(AudioController.PlaySound("p-94", StreamGroup.VOICE, 1f, false) + 0.5f, delegate
                            {
                                
                            });
                        }
                        if (_audioStates == Enumerators.AudioStatesWelding.STATE_STAND_PART)
                        {
                            _audioStates = Enumerators.AudioStatesWelding.STATE_NONE;

                            AudioController.GetGroup(StreamGroup.VOICE).Release();
                            _audio = DOVirtual.DelayedCall(AudioController.PlaySound("p-95", StreamGroup.VOICE, 1f, false) + 0.5f, delegate
                            {
                                
                            });
                        }
                        break;
                }
                break;
        }

    }


    void Update()
    {
        // Only STATE_CHOICE_PART and STATE_GAME_OVER are handled below, so taps during a weld
        // animation are ignored.
        Audio();


        switch (_ageStates)
        {
            case Enumerators.Age.STATE_TWO_YEARS:
                switch (State)
                {
                    case Enumerators.WeldingStates.STATE_CHOICE_PART:
                        if (Input.GetMouseButtonDown(0))
                        {

                            Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                            Collider2D hit = Physics2D.OverlapPoint(mousePosition);
                            if (hit)
                            {
                                for (int i = 0; i < _shipParts.childCount; i++)
                                {
                                    // A hit counts as a part when its name contains a part child's
                                    // name, ignoring case.
                                    if (hit.name.ToLower().Contains(_shipParts.GetChild(i).name.ToLower()))
                                    {
                                        if (takePart != null)
                                            takePart();

                                        DeActivateShipParts(false);
                                        _currentPart = hit.transform;

                                        for (int j = 0; j < _shipHoles.childCount; j++)
                                        {
                                            var hole = _shipHoles.GetChild(j);
                                            // Holes and parts pair by the last character of their
                                            // names, so names ending in 3 pair with each other.
                                            if (hole.name[hole.name.Length - 1] == _currentPart.name[_currentPart.name.Length - 1])
                                            {
                                                _currentHole = hole;
                                                State = Enumerators.WeldingStates.STATE_PLAING_ANIMATION;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        break;

                    case Enumerators.WeldingStates.STATE_GAME_OVER:

                        gmFingerHint.GetComponent<LevelWeldingFinger>().StopFingers();
                        gmFingerHint.SetActive(false);
                        // Moving to NONE makes this branch run once; DOTween.KillAll stops every
                        // pending delayed call before the scene changes.
                        State = Enumerators.WeldingStates.NONE;

                        _audioStates = Enumerators.AudioStatesWelding.STATE_NONE;

                        DOTween.KillAll();
                        SceneLoader.SwitchToScene(Scenes.Level_Painting);
                        break;


                }

                break;
            case Enumerators.Age.STATE_FIVE_YEARS:
                switch (State)
                {
                    case Enumerators.WeldingStates.STATE_CHOICE_PART:
                        if (Input.GetMouseButtonDown(0))
                        {

                            Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                            Collider2D hit = Physics2D.OverlapPoint(mousePosition);
                            if (hit)
                            {
                                for (int i = 0; i < _shipParts.childCount; i++)
                                {
                                    if (hit.name.ToLower().Contains(_shipParts.GetChild(i).name.ToLower()))
                                    {
                                        // Keeps one part highlighted by hiding the previous part's
                                        // first child before showing the new one's.
                                        if (_currentPart)
                                        {
                                            _currentPart.GetChild(0).gameObject.SetActive(false);
                                        }
                                        _currentPart = hit.transform;
                                        _currentPart.GetChild(0).gameObject.SetActive(true);

                                        // Queues the place-the-part prompt p-95 for Audio.
                                        _audioStates = Enumerators.AudioStatesWelding.STATE_STAND_PART;
                                    }
                                }

                                for (int k = 0; k < _shipHoles.childCount; k++)
                                {
                                    if (hit.name.ToLower().Contains(_shipHoles.GetChild(k).name.ToLower()))
                                    {
                                        _currentHole = hit.transform;
                                        // A hole tap does nothing until a part has been chosen.
                                        if (_currentPart != null)
                                        {
                                            if (_currentPart.name[_currentPart.name.Length - 1] == _currentHole.name[_currentHole.name.Length - 1])
                                            {                                                
                                                State = Enumerators.WeldingStates.STATE_PLAING_ANIMATION;

                                                // Audio plays this choose-a-part prompt only in
                                                // STATE_CHOICE_PART, so it waits until the weld
                                                // chain returns there.
                                                _audioStates = Enumerators.AudioStatesWelding.STATE_CHOISE_PART;
                                            }
                                            else
                                            {
                                                // On a mismatch the chosen part stays selected, and
                                                // p-66 plays in place of any queued prompt.
                                                _audioStates = Enumerators.AudioStatesWelding.STATE_NONE;

                                                AudioController.GetGroup(StreamGroup.VOICE).Release();
                                                AudioController.PlaySound("p-66", StreamGroup.VOICE, 1f, false);
                                            }
                                        }


                                        
                                    }
                                }

                            }



                        }
                        break;


                    case Enumerators.WeldingStates.STATE_GAME_OVER:

                        // No finger hint is stopped here because it is only turned on for age 2.
                        State = Enumerators.WeldingStates.NONE;

                        _audioStates = Enumerators.AudioStatesWelding.STATE_NONE;

                        DOTween.KillAll();
                        SceneLoader.SwitchToScene(Scenes.Level_Painting);
                        break;


                }
                break;

        }


    }
}
