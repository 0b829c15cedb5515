/*
 * Runs a crane-loading minigame in which a crane paw takes containers from a pile and drops them
 * on a ship; the age value read from BufferManager picks the controls. At age 2, tapping the pile
 * or the ship sends the paw to fixed x positions that alternate; at age 5, held left/right buttons
 * slide the paw and the start button lowers it where it stands. Nothing runs until Start's 0.1 s
 * delayed call sets STATE_START. After that, each Update plays the voice prompt for the current
 * paw state, turns the arrow toward the paw and handles taps. A tap launches MovePawTo, whose
 * DOTween sequence blocks input until its OnComplete switches the paw and audio states.
 */
using DG.Tweening;
using OBTAVEL;
using OBTAVEL.Audio;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShipmentController : MonoBehaviour
{
    public ShipmentFingerTutorial shipmentFingerTutorial;
    [SerializeField] private Transform _crane;

    /// <summary>
    /// Found by child index in Start, so the crane and paw hierarchies must keep their child order.
    /// </summary>
    private Transform _craneArrow;
    private Transform _cranePaw;
    private Transform _cranePawLeft;
    private Transform _cranePawRight;

    /// <summary>
    /// While this sequence is active, Update skips paw movement and taps, so only one move runs at
    /// a time.
    /// </summary>
    private Sequence _movePawSequence;

    [SerializeField] private Transform _containers;
    [SerializeField] private Transform _ship;
    [SerializeField] private Transform _hintContainer;

    /// <summary>
    /// Cached so that GetPutDownTime and GetPickUpTime can return the previous duration for
    /// iterations that do not set a new one.
    /// </summary>
    private float _putDownTime;

    private float _pickUpTime;
    [SerializeField]private GameObject _buttons;
    private GameObject _buttonLeft;
    private GameObject _buttonRight;
    private GameObject _buttonStart;

    /// <summary>
    /// These count completed taps per phase; their parity picks the tap-mode x positions and their
    /// value picks the descent times.
    /// </summary>
    private int _pickUpIteration = 0;
    private int _putDownIteration = 0;

    /// <summary>
    /// Counts down from the last child index, so exactly childCount pickups are allowed before the
    /// pile stops responding.
    /// </summary>
    private int _pickUpContainersIteration = 0;
    private int _putDownContainersIteration = 0;

    private readonly float _pawLeftLimit = -4.58f;
    private readonly float _pawRightLimit = 7.8f;
    /// <summary>
    /// Both lists hold the same top heights at start; the Min list is consumed highest-first by
    /// pickups, while this one is read in child order as drop heights on the ship.
    /// </summary>
    private readonly List<float> _containerPosition = new List<float>();
    private readonly List<float> _containerMinPosition = new List<float>();

    private Enumerators.ShipmentStates _sceneStates;
    private Enumerators.PawStates _pawStates;
    private Enumerators.Age _ageStates;
    private Enumerators.AudioStates _audioStates;
    /// <summary>
    /// Invoked with the voice prompt's length plus 0.5 s and the transform the hint should point
    /// at.
    /// </summary>
    public Action<float, Transform> OnContainerClick;
    public Action<float, Transform> OnShipClick;
    private Tween _audio;
    private Transform nearestContainer;

    void Start()
    {
        AudioControllerBase.Release();
        AudioControllerBase.PlayMusic("BGShipment");
        AudioController.PlaySound("more", StreamGroup.FX, 1, true);

        if (Math.Round(Camera.main.aspect, 1) == 1.3)  Camera.main.orthographicSize = 7.35f; // Ipad

        _sceneStates = Enumerators.ShipmentStates.STATE_NONE;

        // An age of neither 2 nor 5 leaves _ageStates at its default, so Audio and MovePaw do
        // nothing for it.
        if (BufferManager.GetVar<int>(BufferManagerData.Vars.Age) == 2)
        {
            _ageStates = Enumerators.Age.STATE_TWO_YEARS;

            // Only age 2 turns on these colliders, so only age 2 can tap the pile or the ship; age
            // 5 keeps the buttons instead.
            _containers.GetComponent<BoxCollider2D>().enabled = true;
            _ship.GetComponent<BoxCollider2D>().enabled = true;
            _buttons.SetActive(false);
        }
        if (BufferManager.GetVar<int>(BufferManagerData.Vars.Age) == 5)
        {
            _ageStates = Enumerators.Age.STATE_FIVE_YEARS;
        }

        _craneArrow = _crane.transform.GetChild(1);
        _cranePaw = _crane.transform.GetChild(2);
        _cranePawLeft = _cranePaw.GetChild(2);
        _cranePawRight = _cranePaw.GetChild(3);

        _buttonLeft = _buttons.transform.GetChild(0).GetChild(0).gameObject;
        _buttonRight = _buttons.transform.GetChild(1).GetChild(0).gameObject;
        _buttonStart = _buttons.transform.GetChild(2).GetChild(0).gameObject;
        
        InitContainersTopPosition();

        // Must run before the delayed call enables Update, which checks this counter.
        _pickUpContainersIteration = _containers.childCount - 1;
            
        DOVirtual.DelayedCall(0.1f, () =>
        {
            _sceneStates = Enumerators.ShipmentStates.STATE_START;
            _pawStates = Enumerators.PawStates.STATE_PICK_UP;
            _audioStates = Enumerators.AudioStates.STATE_PICK_UP;
        });
    }

    void Update()
    {
        if (_sceneStates != Enumerators.ShipmentStates.STATE_START) return;
        Audio();
        RotateArrowToPaw();
        if (_movePawSequence.IsActive()) return;
        MovePaw();
        // Stops the looping crane sound whenever the pointer is released, since MovePaw only
        // starts it.
        if (!Input.GetMouseButton(0)) AudioControllerBase.StopSound("Kran");
        if (!Input.GetMouseButtonDown(0)) return;

        // Age 5 lowers the paw where the arrows left it, on the start button; age 2 taps the containers or the ship.
        Collider2D hit = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
        bool button = hit && hit.gameObject == _buttonStart;
        if (_pawStates == Enumerators.PawStates.STATE_PICK_UP && _pickUpContainersIteration >= 0 && (button || hit && hit.transform == _containers))
        {
            // In tap mode, GetPickUpPosition reads _pickUpIteration before the increment in the
            // same call.
            float x = button ? _cranePaw.position.x : GetPickUpPosition();
            // The container is chosen at the target x and the paw's current height, before the paw
            // moves.
            nearestContainer = GetNearestContainer(new Vector3(x, _cranePaw.position.y));
            MovePawTo(x, GetNearestContainerPosition(_cranePaw.position.y), GetPickUpTime(_pickUpIteration++), _cranePaw, Enumerators.PawStates.STATE_PUT_DOWN);
            _pickUpContainersIteration--;
        }
        else if (_pawStates == Enumerators.PawStates.STATE_PUT_DOWN && (button || hit && hit.transform == _ship))
        {
            // Arguments are evaluated left to right, so GetPutDownPosition sees the old
            // _putDownIteration. Drop heights follow the original child order of the pile, so the
            // n-th drop lands at the n-th container's cached top.
            MovePawTo(button ? _cranePaw.position.x : GetPutDownPosition(), _containerPosition[_putDownContainersIteration++], GetPutDownTime(_putDownIteration++), _ship, Enumerators.PawStates.STATE_PICK_UP);
        }
    }

    // The paw goes over x, down to y in time, hands the container to parent, and goes back up; then the next hint.
    private void MovePawTo(float x, float y, float time, Transform parent, Enumerators.PawStates next)
    {
        shipmentFingerTutorial.StopFinger();
        float top = _cranePaw.position.y;
        // The sideways move runs at 5 units per second, so going from x 0 to -4.055 takes about
        // 0.81 s. Descent and ascent each take the given time.
        _movePawSequence = DOTween.Sequence().Append(_cranePaw.DOMoveX(x, Mathf.Abs(x - _cranePaw.position.x) / 5f)).Append(_cranePaw.DOMoveY(y, time))
            .AppendCallback(() => nearestContainer.SetParent(parent)).Append(_cranePaw.DOMoveY(top, time));
        _movePawSequence.OnComplete(() =>
        {
            _pawStates = next;
            // Setting the audio state here makes the next Audio call play the prompt for the new
            // phase.
            _audioStates = next == Enumerators.PawStates.STATE_PICK_UP ? Enumerators.AudioStates.STATE_PICK_UP : Enumerators.AudioStates.STATE_PUT_DOWN;
        });
    }
    
    void Audio()
    {
        // Prompts stop after five drops.
        if (_putDownIteration >= 5) return;

        switch (_ageStates)
        {
            case Enumerators.Age.STATE_TWO_YEARS:
                switch (_pawStates)
                {
                    case Enumerators.PawStates.STATE_PICK_UP:
                        // Resetting _audioStates to NONE makes each prompt play once per phase
                        // change instead of every frame.
                        if (_audioStates == Enumerators.AudioStates.STATE_PICK_UP)
                        {
                            _audioStates = Enumerators.AudioStates.STATE_NONE;
                            AudioController.GetGroup(StreamGroup.VOICE).Release();
                            float hintDuration = AudioController.PlaySound("p-88", StreamGroup.VOICE) + 0.5f;
                            // Hints alternate between the right and left containers, starting with
                            // the right one because right starts true.
                            if (right == true)
                            {
                                right = !right;
                                OnContainerClick?.Invoke(hintDuration, nearestRightContainer);
                            }
                            else if (right == false)
                            {
                                right = !right;
                                OnContainerClick?.Invoke(hintDuration, nearestLeftContainer);
                            }
                            _audio = DOVirtual.DelayedCall(hintDuration, () =>
                            {

                            });
                        }
                        break;
                    case Enumerators.PawStates.STATE_PUT_DOWN:
                        if (_audioStates == Enumerators.AudioStates.STATE_PUT_DOWN)
                        {
                            _audioStates = Enumerators.AudioStates.STATE_NONE;
                            AudioController.GetGroup(StreamGroup.VOICE).Release();
                            float hintDuration = AudioController.PlaySound("p-89", StreamGroup.VOICE) + 0.5f;
                            OnShipClick?.Invoke(hintDuration, shipHintPosition);
                            _audio = DOVirtual.DelayedCall(hintDuration, () =>
                            {

                            });
                        }
                        break;
                    default:
                        break;
                }
                break;
            case Enumerators.Age.STATE_FIVE_YEARS:
                switch (_pawStates)
                {
                    case Enumerators.PawStates.STATE_PICK_UP:
                        if (_audioStates == Enumerators.AudioStates.STATE_PICK_UP)
                        {
                            _audioStates = Enumerators.AudioStates.STATE_NONE;
                            AudioController.GetGroup(StreamGroup.VOICE).Release();
                            _audio = DOVirtual.DelayedCall(AudioController.PlaySound("p-90", StreamGroup.VOICE) +0.5f, () =>
                            {

                            });
                        }
                        break;
                    case Enumerators.PawStates.STATE_PUT_DOWN:
                        if (_audioStates == Enumerators.AudioStates.STATE_PUT_DOWN)
                        {
                            _audioStates = Enumerators.AudioStates.STATE_NONE;
                            AudioController.GetGroup(StreamGroup.VOICE).Release();
                            _audio = DOVirtual.DelayedCall(AudioController.PlaySound("p-91", StreamGroup.VOICE) + 0.5f, () =>
                            {

                            });
                        }
                        break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }
    }
    #region NearestFunctions
    private float GetTopItemPosition(Transform item)
    {
        // Half the sprite's height in world units; a 128 px sprite at 100 pixels per unit gives
        // 0.64, so the top is y + 0.64 + 0.29.
        float mDist = item.GetComponent<SpriteRenderer>().sprite.rect.height / item.GetComponent<SpriteRenderer>().sprite.pixelsPerUnit / 2;

        float topItemPosition = item.position.y + mDist + 0.29f;

        return topItemPosition;
    }
    private Vector2 Distance(Vector2 first, Vector2 second)
    {
        // Per-axis absolute differences, not a Euclidean length.
        return new Vector2(Mathf.Abs(first.x - second.x), Mathf.Abs(first.y - second.y));
    }

    #region NearestPawFunctions
    /// <summary>
    /// Expects at least one child under _containers.
    /// </summary>
    private Transform GetNearestContainer(Vector3 currentPawPosition)
    {
        Vector3 nearestObjectPos = _containers.GetChild(0).position;
        Vector3 nearestDist = Distance(currentPawPosition, nearestObjectPos);
        int currentIndex = 0;

        for (int i = 1; i < _containers.childCount; i++)
        {
            Vector3 position = _containers.GetChild(i).position;
            Vector3 distance = Distance(currentPawPosition, position);
            // A later child replaces the current best only when it is no farther on both axes, and
            // ties go to the later child.
            if (nearestDist.x >= distance.x && nearestDist.y >= distance.y)
            {
                nearestDist = distance;
                currentIndex = i;
            }
            
        }
        return _containers.GetChild(currentIndex);
    }
    #endregion
    private void RotateArrowToPaw()
    {
        // The horizontal gap divided by 16 is used as an angle in radians and then converted to
        // degrees. A gap of 8 gives 0.5 rad, about 28.7°, so the arrow's z rotation is about 61.3.
        // Because the gap is absolute, the arrow tilts the same way on either side of the paw.
        float distance = Distance(_craneArrow.position, _cranePaw.position).x / 16;
        distance = distance * 180 / 3.14f;
        _craneArrow.rotation = Quaternion.Euler(0, 0, 90 - distance);
    }
    private float GetPutDownTime(float timeScale)
    {
        // Only even values change the time: 0 gives 1, 2 gives 0.5 and 4 gives 0.25. Odd values
        // keep the previous time, so iterations 0 to 4 give 1, 1, 0.5, 0.5, 0.25.
        if ((timeScale % 2) == 0)
        {
            if (timeScale == 0)
            {
                _putDownTime = 1f / (timeScale + 1);
            }
            else _putDownTime = 1f / timeScale;
        }

        return _putDownTime;
    }
    private float GetPickUpTime(float timeScale)
    {
        // 0 gives 0.25, multiples of 3 give 1 and other odd values give 0.5. Other even values
        // keep the previous time, so iterations 0 to 6 give 0.25, 0.5, 0.5, 1, 1, 0.5, 1.
        if (timeScale == 0)
        {
            _pickUpTime = 0.25f;
        }
        else if (timeScale % 3 == 0)
        {
            // Integer division, which gives 1.
            _pickUpTime = 1 / 1;
        }
        else if (timeScale % 2 != 0)
        {
            _pickUpTime = 1 / 2f;
        }

        return _pickUpTime;
    }
    private void InitContainersTopPosition()
    {
        for (int i = 0; i < _containers.childCount; i++)
        {
            _containerMinPosition.Add(GetTopItemPosition(_containers.GetChild(i)));
            _containerPosition.Add(GetTopItemPosition(_containers.GetChild(i)));
        }
    }
    #endregion
    #region MovePawFunctions
    private void MovePaw()
    {
        if (Input.GetMouseButton(0))
        {
            Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D hit = Physics2D.OverlapPoint(mousePosition);

            // Runs every frame while the pointer is held over a collider whose name contains left
            // or right, so the paw moves 0.07 units per frame.
            if (hit && _ageStates == Enumerators.Age.STATE_FIVE_YEARS)
            {
                if (hit.name.ToLower().Contains("left"))
                {
                    if (!AudioControllerBase.IsSoundPlaying("Kran"))
                    {
                        AudioController.PlaySound("Kran", StreamGroup.FX, 1, true);
                    }
                    // Past the left limit the added offset snaps x back onto it; for example, x
                    // -4.62 plus (-4.58 + 4.62) gives -4.58. The paw can step up to 0.07 beyond
                    // the limit for one frame before snapping back.
                    _cranePaw.position += _cranePaw.position.x > _pawLeftLimit ? new Vector3(-0.07f, 0, 0) : new Vector3(_pawLeftLimit + Mathf.Abs(_cranePaw.position.x), 0, 0);
                }
                if (hit.name.ToLower().Contains("right"))
                {
                    if (!AudioControllerBase.IsSoundPlaying("Kran"))
                    {
                        AudioController.PlaySound("Kran", StreamGroup.FX, 1, true);
                    }
                    // Past the right limit, adding (limit - x) sets x exactly to 7.8.
                    _cranePaw.position += _cranePaw.position.x < _pawRightLimit ? new Vector3(0.07f, 0, 0) : new Vector3(_pawRightLimit - _cranePaw.position.x, 0, 0);
                }
            }
        }
    }
    #endregion

    private float GetPickUpPosition()
    {
        // Alternates between two fixed pile positions by tap parity: even taps go to -0.305 and
        // odd taps to -4.055.
        return _pickUpIteration % 2 == 0 ? -0.305f : -4.055f;
    }
    private float GetPutDownPosition()
    {
        return _putDownIteration % 2 == 0 ? 4.11f : 7.858f;
    }

    #region NearestContainerFunctions
    private float GetNearestContainerPosition(float startPosition)
    {
        // Picks the cached top with the smallest gap below startPosition, which is the highest
        // remaining top, and removes it so each height is used once. With the paw at 5 and tops
        // [2.1, 3.4, 1.0], the gaps are 2.9, 1.6 and 4.0, so it returns 3.4 and leaves [2.1, 1.0].
        // On ties the earlier entry stays.
        float nearestPosition = startPosition - _containerMinPosition[0];
        int currentIndex = 0;
        for (int i = 1; i < _containerMinPosition.Count; i++)
        {
            if (nearestPosition > startPosition - _containerMinPosition[i])
            {
                nearestPosition = startPosition - _containerMinPosition[i];
                currentIndex = i;
            }
        }
        float position = _containerMinPosition[currentIndex];
        _containerMinPosition.RemoveAt(currentIndex);
        return position;
    }
    #endregion


    /// <summary>
    /// Age 2 pickup hints point at these two containers in turn.
    /// </summary>
    public Transform nearestRightContainer; 
    public Transform nearestLeftContainer; 
    private bool right = true;
    /// <summary>
    /// Target passed with OnShipClick for the age 2 put-down hint.
    /// </summary>
    public Transform shipHintPosition;

}
