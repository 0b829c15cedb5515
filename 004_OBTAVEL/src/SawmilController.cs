/*
 * Runs a sawmill mini-game scene from Update by polling taps and advancing the _sceneStates enum,
 * with DOTween delayed calls moving it on again once animations and sounds finish. The age read in
 * Start picks one of two flows. With 5, the player holds remote buttons to slide the paw, taps the
 * status button to grab and drop the log, then drags each sawn piece onto its matching shelf. With
 * 2, taps on the log, the sawmill and the pile replace all of that, and pieces fly to shelves by
 * themselves. Voice prompts are requested by setting _audioStates and are played only in the first
 * round; ResetScene counts rounds in _iteration until EndGame stops after five.
 */
using DG.Tweening;
using OBTAVEL;
using OBTAVEL.Audio;
using System;
using UnityEngine;

public class SawmilController : MonoBehaviour
{
	/// <summary>
	/// Its StopFinger is called before each new prompt and when a round or the game ends.
	/// </summary>
	public SawmillFingerTutorial sawmillFingerTutorial;
	/// <summary>
	/// These three callbacks receive the prompt's length in seconds, padding included, and the
	/// transform the prompt refers to; each is skipped when it has no subscriber.
	/// </summary>
	public Action<float, Transform> OnClickOnTrunk;
	public Action<float, Transform> OnClickOnPeeloRama;
	public Action<float, Transform> OnClickOnBeam;
	[SerializeField]
	public Transform sawmil;
	[SerializeField]
	private GameObject _mechanicalPaw;
	[SerializeField]
	private GameObject _pickUpBeams;
	[SerializeField]
	private GameObject _pickUpBeam;
	[SerializeField]
	private GameObject _pickUpBeamTransporter;
	[SerializeField]
	private GameObject _putDownBeam;
	[SerializeField]
	private GameObject _beams;
	[SerializeField]
	private GameObject _shelves;
	/// <summary>
	/// True once the pick-up clip has had time to play in the two-year flow; only then is a tap on
	/// the sawmill accepted. It is cleared again when every piece of the round is gone.
	/// </summary>
	private bool _dontPressToSawmil;
	[SerializeField]
	private GameObject[] _sawingBeams;
	/// <summary>
	/// Round index, 0 to 4 while playing. It picks the entry of _sawingBeams and, in the two-year
	/// flow, the shelf row for non-crust pieces.
	/// </summary>
	private int _iteration;
	/// <summary>
	/// Two-year flow only: index of the next piece of the current group that a tap sends to a
	/// shelf.
	/// </summary>
	private int _iterationBeams;
	[SerializeField]
	private Animator _transporterBeamAnimator;
	[SerializeField]
	private Animator _transporterAnimator;
	[SerializeField]
	private Animator _pawAnimator;
	[SerializeField]
	private Animator _remoteStatusAnimator;
	[SerializeField]
	private Animator _remoteControlAnimator;
	[SerializeField]
	private ParticleSystem _sawingBeam;
	[SerializeField]
	private Animator _sawingAnimator;
	[SerializeField]
	private Animator _mainCameraAnimator;
	/// <summary>
	/// Paused paw tweens built by InitSequence and started by PickUpBeam and PutDownBeam.
	/// </summary>
	private Sequence _movePawPickUpSequence;
	private Sequence _movePawPutDownSequence;
	private bool _buttonLeftPressed;
	private bool _buttonRightPressed;
	private Enumerators.SawmilStates _sceneStates;
	private Enumerators.HoloStates _holoStates;
	private Enumerators.AnimationStates _animationStates;
	private Enumerators.Age _ageStates;
	private Enumerators.AudioStates _audioStates;
	private bool isSawClick;
	/// <summary>
	/// Tween of the latest voice prompt; prompt callbacks check it to tell whether a newer prompt
	/// has replaced theirs.
	/// </summary>
	private Tween _audio;
	/// <summary>
	/// Screen positions of the last two drag frames, used by GetMouseDeltaWorld.
	/// </summary>
	private Vector2 _prevMousePos;
	private Vector2 _currentMousePos;
	public GameObject controller;
	private GameObject _draggableObject;
	/// <summary>
	/// World x, y drop targets, one row per shelf: rows 0 to 4 match rounds 0 to 4 and row 5 takes
	/// crust pieces.
	/// </summary>
	private float[,] _pullPointInShelf = new float[,]{ { -7.85f, -3.7f }, { -5.2f, -2f }, { -5.2f, -3.7f }, { -7.85f, -2f }, { -7.85f, -0.6f }, { -5.2f, -0.6f } };
	private bool _pawPickUpAnimationIsNotPlay = true;
	private bool _pawPutDownAnimationIsNotPlay = true;
	private bool _remoteStatusPickUpIsNotPlay = true;
	private bool _remoteStatusPutDownIsNotPlay = true;
	/// <summary>
	/// Lets Update start the transporter only once per stay in STATE_START; it is set again when
	/// the log is taken off the transporter.
	/// </summary>
	private bool moveTransporter = true;
	/// <summary>
	/// Both points are converted to world space before subtracting, so the piece follows the finger
	/// in world units whatever the screen size.
	/// </summary>
	private Vector2 GetMouseDeltaWorld()
	{
		return Camera.main.ScreenToWorldPoint(_currentMousePos) - Camera.main.ScreenToWorldPoint(_prevMousePos);
	}

	private void Start()
	{
		RectTransform controllerRect = controller.GetComponent<RectTransform>();
		// Aspect ratio of 2 or more moves the remote lower: a 19.5:9 screen (about 2.17) gets y =
		// -1.5, a 16:9 one (about 1.78) gets y = 0.1.
		if (Camera.main.aspect * 100f >= 200f)
		{
			controllerRect.position = new Vector3(8.7f, -1.5f);
		}
		else
		{
			controllerRect.position = new Vector3(8.7f, 0.1f);
		}
		// Stops leftover voice and effect sounds before the level music and the looping factory
		// sound begin.
		AudioController.GetGroup(StreamGroup.VOICE).Release();
		AudioController.GetGroup(StreamGroup.FX).Release();
		AudioControllerBase.PlayMusic("BGSorter");
		AudioController.PlaySound("Zavod", StreamGroup.FX, 1f, true);
		_sceneStates = Enumerators.SawmilStates.STATE_START;
		_holoStates = Enumerators.HoloStates.STATE_OFF;
		_animationStates = Enumerators.AnimationStates.STATE_ANIMATION_IS_NOT_PLAYING;
		_audioStates = Enumerators.AudioStates.STATE_START_AUDIO;
		// Only ages 2 and 5 set _ageStates; any other value leaves the field at its default.
		if (BufferManager.GetVar<int>(BufferManagerData.Vars.Age) == 2)
		{
			_ageStates = Enumerators.Age.STATE_TWO_YEARS;
		}
		if (BufferManager.GetVar<int>(BufferManagerData.Vars.Age) == 5)
		{
			_ageStates = Enumerators.Age.STATE_FIVE_YEARS;
		}
		// Builds the paw tweens with the 0.7 s move used by the five-year flow.
		InitSequence(0.7f);
	}

	/// <summary>
	/// Plays the voice prompt named by _audioStates, chosen by age; each case sets the state back
	/// to STATE_NONE at once so a request plays once even though Update calls this every frame.
	/// </summary>
	private void AudioCtrl()
	{
		// Prompts are heard in round 0 only; later requests stay unplayed.
		if (_iteration > 0)
		{
			return;
		}
		switch (_ageStates)
		{
		case Enumerators.Age.STATE_TWO_YEARS:
			switch (_audioStates)
			{
			case Enumerators.AudioStates.STATE_START_AUDIO:
				LevelStatisticsPanel.Instance.StartTimer();
				// PlaySound's return value plus 0.5 s is the delay before the follow-up, so the
				// next prompt waits for this one plus a short pause.
				_audioStates = Enumerators.AudioStates.STATE_NONE;
				AudioController.GetGroup(StreamGroup.VOICE).Release();
				// Stops the looping sound ResetScene starts, 1.5 s into the round.
				DOVirtual.DelayedCall(1.5f, delegate
				{
					AudioControllerBase.StopSound("Ekskalatop");
				});
				_audio = DOVirtual.DelayedCall(AudioController.PlaySound("p-49_1", StreamGroup.VOICE) + 0.5f, delegate
				{
					// If another prompt has replaced _audio meanwhile and is still running, the
					// follow-up is dropped instead of talking over it.
					if (!_audio.IsPlaying())
					{
						AudioController.GetGroup(StreamGroup.VOICE).Release();
						sawmillFingerTutorial.StopFinger();
						float promptDuration = AudioController.PlaySound("p-51", StreamGroup.VOICE) + 0.5f;
						if (OnClickOnTrunk != null)
						{
							OnClickOnTrunk(promptDuration, _pickUpBeamTransporter.transform);
						}
						// The empty callback only keeps _audio alive for the prompt's length so
						// later IsPlaying checks see it as running.
						_audio = DOVirtual.DelayedCall(promptDuration, delegate
						{
						});
					}
				});
				break;
			case Enumerators.AudioStates.STATE_MOVE_TO_SAWMIL:
			{
				_audioStates = Enumerators.AudioStates.STATE_NONE;
				AudioController.GetGroup(StreamGroup.VOICE).Release();
				sawmillFingerTutorial.StopFinger();
				float promptDuration = AudioController.PlaySound("p-52", StreamGroup.VOICE) + 0.5f;
				if (OnClickOnPeeloRama != null)
				{
					OnClickOnPeeloRama(promptDuration, sawmil);
				}
				_audio = DOVirtual.DelayedCall(promptDuration, delegate
				{
				});
				break;
			}
			// Requested 2 s after the boards appear, when the camera moves to the shelves; its
			// follow-up points subscribers at the second piece group.
			case Enumerators.AudioStates.STATE_EXPAND_BOARDS:
				_audioStates = Enumerators.AudioStates.STATE_NONE;
				AudioController.GetGroup(StreamGroup.VOICE).Release();
				_audio = DOVirtual.DelayedCall(AudioController.PlaySound("p-57", StreamGroup.VOICE) + 0.5f, delegate
				{
					if (!_audio.IsPlaying())
					{
						AudioController.GetGroup(StreamGroup.VOICE).Release();
						sawmillFingerTutorial.StopFinger();
						float promptDuration = AudioController.PlaySound("p-58", StreamGroup.VOICE) + 0.5f;
						if (OnClickOnBeam != null)
						{
							OnClickOnBeam(promptDuration, _sawingBeams[1].transform);
						}
						_audio = DOVirtual.DelayedCall(promptDuration, delegate
						{
						});
					}
				});
				break;
			case Enumerators.AudioStates.STATE_RELOAD_LEVEL:
				_audioStates = Enumerators.AudioStates.STATE_NONE;
				AudioController.GetGroup(StreamGroup.VOICE).Release();
				_audio = DOVirtual.DelayedCall(AudioController.PlaySound("p-64", StreamGroup.VOICE) + 0.5f, delegate
				{
				});
				break;
			}
			break;
		case Enumerators.Age.STATE_FIVE_YEARS:
			switch (_audioStates)
			{
			case Enumerators.AudioStates.STATE_START_AUDIO:
				LevelStatisticsPanel.Instance.StartTimer();
				_audioStates = Enumerators.AudioStates.STATE_NONE;
				AudioController.GetGroup(StreamGroup.VOICE).Release();
				// Chains three prompts; each link runs only while no newer prompt holds _audio.
				_audio = DOVirtual.DelayedCall(AudioController.PlaySound("p-49_1", StreamGroup.VOICE) + 0.5f, delegate
				{
					if (!_audio.IsPlaying())
					{
						AudioController.GetGroup(StreamGroup.VOICE).Release();
						_audio = DOVirtual.DelayedCall(AudioController.PlaySound("p-50", StreamGroup.VOICE) + 0.5f, delegate
						{
							if (!_audio.IsPlaying())
							{
								AudioController.GetGroup(StreamGroup.VOICE).Release();
								_audio = DOVirtual.DelayedCall(AudioController.PlaySound("p-53", StreamGroup.VOICE), delegate
								{
								});
							}
						});
					}
				});
				break;
			// Requested by MovePaws when the paw reaches the log.
			case Enumerators.AudioStates.STATE_PRESS_REMOTE_CONTROL:
				_audioStates = Enumerators.AudioStates.STATE_NONE;
				AudioController.GetGroup(StreamGroup.VOICE).Release();
				_audio = DOVirtual.DelayedCall(AudioController.PlaySound("p-54", StreamGroup.VOICE) + 0.5f, delegate
				{
					if (!_audio.IsPlaying())
					{
						AudioController.GetGroup(StreamGroup.VOICE).Release();
						_audio = DOVirtual.DelayedCall(AudioController.PlaySound("p-55", StreamGroup.VOICE), delegate
						{
						});
					}
				});
				break;
			case Enumerators.AudioStates.STATE_MOVE_TO_SAWMIL:
				_audioStates = Enumerators.AudioStates.STATE_NONE;
				AudioController.GetGroup(StreamGroup.VOICE).Release();
				_audio = DOVirtual.DelayedCall(AudioController.PlaySound("p-56", StreamGroup.VOICE) + 0.5f, delegate
				{
				});
				break;
			case Enumerators.AudioStates.STATE_PUT_DOWN:
				_audioStates = Enumerators.AudioStates.STATE_NONE;
				AudioController.GetGroup(StreamGroup.VOICE).Release();
				_audio = DOVirtual.DelayedCall(AudioController.PlaySound("p-55", StreamGroup.VOICE) + 0.5f, delegate
				{
				});
				break;
			case Enumerators.AudioStates.STATE_EXPAND_BOARDS:
				_audioStates = Enumerators.AudioStates.STATE_NONE;
				AudioController.GetGroup(StreamGroup.VOICE).Release();
				_audio = DOVirtual.DelayedCall(AudioController.PlaySound("p-57", StreamGroup.VOICE) + 0.5f, delegate
				{
				});
				break;
			// Requested when a piece is dropped on a shelf with another name.
			case Enumerators.AudioStates.STATE_WRONG_SHELF:
				_audioStates = Enumerators.AudioStates.STATE_NONE;
				AudioController.GetGroup(StreamGroup.VOICE).Release();
				// Range with int bounds excludes the upper one, so this yields 0, 1 or 2 and picks
				// one of three prompts.
				switch (UnityEngine.Random.Range(0, 3))
				{
				case 0:
					_audio = DOVirtual.DelayedCall(AudioController.PlaySound("p-61", StreamGroup.VOICE) + 0.5f, delegate
					{
					});
					break;
				case 1:
					_audio = DOVirtual.DelayedCall(AudioController.PlaySound("p-62", StreamGroup.VOICE) + 0.5f, delegate
					{
					});
					break;
				case 2:
					_audio = DOVirtual.DelayedCall(AudioController.PlaySound("p-63", StreamGroup.VOICE) + 0.5f, delegate
					{
					});
					break;
				}
				break;
			case Enumerators.AudioStates.STATE_RELOAD_LEVEL:
				_audioStates = Enumerators.AudioStates.STATE_NONE;
				AudioController.GetGroup(StreamGroup.VOICE).Release();
				_audio = DOVirtual.DelayedCall(AudioController.PlaySound("p-64", StreamGroup.VOICE) + 0.5f, delegate
				{
				});
				break;
			}
			break;
		}
	}

	/// <summary>
	/// Steps common to both flows run first; the age then picks which chain of state checks runs
	/// this frame.
	/// </summary>
	private void Update()
	{
		// The transporter brings the log in and is stopped 1.2 s later; the false argument makes
		// that delay follow Time.timeScale.
		if (_sceneStates == Enumerators.SawmilStates.STATE_START && moveTransporter)
		{
			moveTransporter = false;
			_transporterAnimator.SetTrigger("move_transporter");
			_transporterBeamAnimator.SetTrigger("appearance");
			DOVirtual.DelayedCall(1.2f, delegate
			{
				_transporterAnimator.SetTrigger("stop_transporter");
			}, false);
		}
		// PickUpBeam hides the transporter log 0.5 s after the grab; here it is shown again at
		// once, its animation reset, and the transporter rearmed for the next STATE_START.
		if (!_pickUpBeamTransporter.activeSelf)
		{
			moveTransporter = true;
			_transporterBeamAnimator.SetTrigger("reset");
			_pickUpBeamTransporter.SetActive(true);
			AudioController.PlaySound("Pokozili brevno");
		}
		// The order matters: CheckMoveSide may set STATE_BEAM_IS_PUT_DOWN in the same frame that
		// SawimgBeam picks it up, and ResetScene's _iteration increment is seen by EndGame at
		// once.
		if (_ageStates == Enumerators.Age.STATE_FIVE_YEARS)
		{
			AudioCtrl();
			CheckMoveSide();
			MovePaws();
			SawimgBeam();
			NextPart();
			ResetScene();
			EndGame();
		}
		else
		{
			// Any age other than 2 or 5 runs only the transporter steps above.
			if (_ageStates != Enumerators.Age.STATE_TWO_YEARS)
			{
				return;
			}
			AudioCtrl();
			// In STATE_START the pile's collider and the remote are turned off; only a tap on the
			// log moves the round on.
			if (_sceneStates == Enumerators.SawmilStates.STATE_START)
			{
				_beams.GetComponent<CircleCollider2D>().enabled = false;
				_remoteControlAnimator.gameObject.SetActive(false);
				tapToObject("All_Beam", Enumerators.SawmilStates.STATE_BEAM_IS_PICK_UP);
				// The two-year flow rebuilds the paw tweens with a slower 2 s move once a round, on
				// the frame the log is tapped. Start and ResetScene use 0.7 s.
				if (_sceneStates == Enumerators.SawmilStates.STATE_BEAM_IS_PICK_UP)
				{
					InitSequence(2f);
				}
			}
			// The same frame as the tap starts the paw and goes on waiting for the sawmill tap.
			if (_sceneStates == Enumerators.SawmilStates.STATE_BEAM_IS_PICK_UP)
			{
				PickUpBeam();
				_sceneStates = Enumerators.SawmilStates.WAIT_PRESS_IN_SAWMILL;
			}
			// A sawmill tap is ignored until PickUpBeam's delayed call has set _dontPressToSawmil.
			if (_sceneStates == Enumerators.SawmilStates.WAIT_PRESS_IN_SAWMILL && _dontPressToSawmil)
			{
				tapToObject("Sawmil", Enumerators.SawmilStates.STATE_BEAM_IS_PUT_DOWN);
			}
			// SawimgBeam sets STATE_NONE, so PutDownBeam runs once for this state.
			if (_sceneStates == Enumerators.SawmilStates.STATE_BEAM_IS_PUT_DOWN)
			{
				PutDownBeam();
				SawimgBeam();
			}
			// Same handoff as NextPart but without the remote leaving; the shelf prompt is
			// requested with the camera move.
			if (_sceneStates == Enumerators.SawmilStates.STATE_PART_2)
			{
				_sceneStates = Enumerators.SawmilStates.STATE_NONE;
				DOVirtual.DelayedCall(2f, delegate
				{
					_mainCameraAnimator.SetTrigger("next_level");
					_sceneStates = Enumerators.SawmilStates.DRAG_BEAM_ON_SHELF;
					_audioStates = Enumerators.AudioStates.STATE_EXPAND_BOARDS;
				});
			}
			if (_sceneStates == Enumerators.SawmilStates.DRAG_BEAM_ON_SHELF)
			{
				// The pile collider is turned back on so a tap on it can hit.
				_beams.GetComponent<CircleCollider2D>().enabled = true;
				if (Input.GetMouseButtonDown(0))
				{
					AudioController.PlaySound("Zvyk zaleta");
					Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					Collider2D hit = Physics2D.OverlapPoint(point);
					// Each tap on the pile sends one piece; MoveBeamToShelf sets STATE_NONE while
					// a piece flies, so taps during the flight are ignored.
					if (hit && hit.name.Contains("Beams"))
					{
						MoveBeamToShelf();
					}
				}
			}
			// Checked every frame; once no piece of this round is left active, the round ends and
			// the sawmill gate is closed again.
			if (IsAllObjectsDrag())
			{
				if (_sceneStates == Enumerators.SawmilStates.DRAG_BEAM_ON_SHELF)
				{
					_sceneStates = Enumerators.SawmilStates.DRAG_ALL_BEAMS_ON_CHELF;
				}
				_iterationBeams = 0;
				_dontPressToSawmil = false;
			}
			ResetScene();
			EndGame();
		}
	}

	/// <summary>
	/// Two-year flow: flies the next piece of the current group to its shelf point in 0.3 s, then
	/// hides the piece and shows the next free slot on that shelf.
	/// </summary>
	private void MoveBeamToShelf()
	{
		int shelfIndex;
		// Nothing is sent once every piece of the group has been sent.
		if (_iterationBeams >= _sawingBeams[_iteration].transform.childCount)
		{
			return;
		}
		// A piece whose first child is named crust goes to row 5; any other goes to the row of the
		// round, so in round 2 a board lands at (-5.2, -3.7).
		if (_sawingBeams[_iteration].transform.GetChild(_iterationBeams).transform.GetChild(0).name == "crust")
		{
			shelfIndex = 5;
		}
		else
		{
			shelfIndex = _iteration;
		}
		// Blocks further taps until the flight ends; the callback restores DRAG_BEAM_ON_SHELF.
		_sceneStates = Enumerators.SawmilStates.STATE_NONE;
		Sequence s = DOTween.Sequence();
		s.Append(_sawingBeams[_iteration].transform.GetChild(_iterationBeams).transform.GetChild(0).DOMove(new Vector3(_pullPointInShelf[shelfIndex, 0], _pullPointInShelf[shelfIndex, 1], 0f), 0.3f)).OnComplete(delegate
		{
			// _iterationBeams is incremented right after the tween is scheduled, so by completion
			// the piece just moved sits at _iterationBeams - 1.
			_sawingBeams[_iteration].transform.GetChild(_iterationBeams - 1).gameObject.SetActive(false);
			// The first inactive child of the shelf is the next free slot; a full shelf shows
			// nothing more.
			for (int j = 0; j < _shelves.transform.GetChild(shelfIndex).childCount; j++)
			{
				if (!_shelves.transform.GetChild(shelfIndex).GetChild(j).gameObject.activeSelf)
				{
					_shelves.transform.GetChild(shelfIndex).GetChild(j).gameObject.SetActive(true);
					break;
				}
			}
			_sceneStates = Enumerators.SawmilStates.DRAG_BEAM_ON_SHELF;
		});
		_iterationBeams++;
	}

	/// <summary>
	/// Sets state only on a press this frame whose point overlaps a collider whose name contains
	/// objectName; the state stays unchanged otherwise.
	/// </summary>
	private void tapToObject(string objectName, Enumerators.SawmilStates state)
	{
		if (Input.GetMouseButtonDown(0))
		{
			Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Collider2D hit = Physics2D.OverlapPoint(point);
			if (hit && hit.name.Contains(objectName))
			{
				_sceneStates = state;
			}
		}
	}

	/// <summary>
	/// Rebuilt at Start, each ResetScene and each two-year log tap so every round gets fresh paused
	/// tweens; the pick-up target is 0.18 right of the pile's x as it stands when built.
	/// </summary>
	private void InitSequence(float time)
	{
		_movePawPickUpSequence = DOTween.Sequence();
		_movePawPickUpSequence.Append(_mechanicalPaw.transform.DOMoveX(_pickUpBeams.transform.position.x + 0.18f, time)).Pause();
		_movePawPutDownSequence = DOTween.Sequence();
		_movePawPutDownSequence.Append(_mechanicalPaw.transform.DOMoveX(0.05f, time)).Pause();
	}

	/// <summary>
	/// Five-year flow: while a remote button is held and no paw animation plays, the paw moves 0.07
	/// units per frame, about 4.2 units per second at 60 fps, between x = -1 and x = 7.
	/// </summary>
	public void MovePaws()
	{
		if (_buttonLeftPressed && _animationStates == Enumerators.AnimationStates.STATE_ANIMATION_IS_NOT_PLAYING)
		{
			// Past the limit the paw is snapped back onto it; z is also set to 0.
			if (_mechanicalPaw.transform.position.x < -1f)
			{
				_mechanicalPaw.transform.position = new Vector3(-1f, _mechanicalPaw.transform.position.y, 0f);
				if (!AudioControllerBase.IsSoundPlaying("Zvyk krana"))
				{
					AudioController.PlaySound("Zvyk krana", StreamGroup.FX, 1f, true);
				}
			}
			else if (_mechanicalPaw.transform.position.x > -1f)
			{
				_mechanicalPaw.transform.position -= new Vector3(0.07f, 0f, 0f);
				if (!AudioControllerBase.IsSoundPlaying("Zvyk krana"))
				{
					AudioController.PlaySound("Zvyk krana", StreamGroup.FX, 1f, true);
				}
			}
		}
		if (_buttonRightPressed && _animationStates == Enumerators.AnimationStates.STATE_ANIMATION_IS_NOT_PLAYING)
		{
			if (_mechanicalPaw.transform.position.x > 7f)
			{
				_mechanicalPaw.transform.position = new Vector3(7f, _mechanicalPaw.transform.position.y, 0f);
				if (!AudioControllerBase.IsSoundPlaying("Zvyk krana"))
				{
					AudioController.PlaySound("Zvyk krana", StreamGroup.FX, 1f, true);
				}
			}
			else if (_mechanicalPaw.transform.position.x < 7f)
			{
				_mechanicalPaw.transform.position += new Vector3(0.07f, 0f, 0f);
				if (!AudioControllerBase.IsSoundPlaying("Zvyk krana"))
				{
					AudioController.PlaySound("Zvyk krana", StreamGroup.FX, 1f, true);
				}
			}
		}
		// Over the saw, x between -0.75 and 1.25, the status button lights while the log is
		// carried; this zone is tested first, so it wins where it overlaps the pick-up zone.
		if (_mechanicalPaw.transform.position.x > -0.75f && _mechanicalPaw.transform.position.x < 1.25f)
		{
			if (_sceneStates == Enumerators.SawmilStates.STATE_BEAM_IS_PICK_UP && _holoStates == Enumerators.HoloStates.STATE_OFF)
			{
				_remoteStatusAnimator.SetTrigger("playHolo");
				_holoStates = Enumerators.HoloStates.STATE_ON;
				_audioStates = Enumerators.AudioStates.STATE_PUT_DOWN;
				AudioControllerBase.StopSound("Zvyk krana");
			}
		}
		else if (_mechanicalPaw.transform.position.x > _pickUpBeams.transform.position.x - 1.4f && _mechanicalPaw.transform.position.x < _pickUpBeams.transform.position.x + 0.4f)
		{
			// Near the pile, from 1.4 left to 0.4 right of its x, the button lights while the log
			// waits; with the pile at x = 5 that is 3.6 to 5.4.
			if (_sceneStates == Enumerators.SawmilStates.STATE_START && _holoStates == Enumerators.HoloStates.STATE_OFF)
			{
				_remoteStatusAnimator.SetTrigger("playHolo");
				_holoStates = Enumerators.HoloStates.STATE_ON;
				_audioStates = Enumerators.AudioStates.STATE_PRESS_REMOTE_CONTROL;
				AudioControllerBase.StopSound("Zvyk krana");
			}
		}
		else if (_holoStates == Enumerators.HoloStates.STATE_ON)
		{
			// Outside both zones the light goes off; inside a zone whose state does not match, the
			// light keeps its state.
			_remoteStatusAnimator.SetTrigger("stopHolo");
			_holoStates = Enumerators.HoloStates.STATE_OFF;
			AudioControllerBase.StopSound("Zvyk krana");
		}
	}

	/// <summary>
	/// The paw tween runs first; the grab animation and timers start when it finishes.
	/// </summary>
	private void PickUpBeam()
	{
		AudioController.PlaySound("Zvyk krana", StreamGroup.FX, 1f, true);
		_movePawPickUpSequence.Play().OnComplete(delegate
		{
			AudioControllerBase.StopSound("Zvyk krana");
			if (!AudioControllerBase.IsSoundPlaying("Kran"))
			{
				AudioController.PlaySound("Kran", StreamGroup.FX, 1f, true);
			}
			// While STATE_ANIMATION_IS_PLAYING, MovePaws ignores the remote buttons.
			_pawAnimator.SetTrigger("pickup_transporter");
			_animationStates = Enumerators.AnimationStates.STATE_ANIMATION_IS_PLAYING;
			// Waits for the clip the paw animator reports right after the trigger before the
			// sawmill tap is allowed.
			if (_ageStates == Enumerators.Age.STATE_TWO_YEARS)
			{
				DOVirtual.DelayedCall(_pawAnimator.GetCurrentAnimatorClipInfo(0)[0].clip.length, delegate
				{
					_dontPressToSawmil = true;
				});
			}
			// 1.25 s after the grab starts, movement unlocks and the carry prompt is requested;
			// the log leaves the transporter earlier, at 0.5 s.
			DOVirtual.DelayedCall(1.25f, delegate
			{
				_animationStates = Enumerators.AnimationStates.STATE_ANIMATION_IS_NOT_PLAYING;
				_audioStates = Enumerators.AudioStates.STATE_MOVE_TO_SAWMIL;
				AudioControllerBase.StopSound("Kran");
			});
			DOVirtual.DelayedCall(0.5f, delegate
			{
				_pickUpBeamTransporter.SetActive(false);
			});
		});
	}

	/// <summary>
	/// Same pattern as PickUpBeam with a 3 s lock; the log sound plays 1.5 s in.
	/// </summary>
	private void PutDownBeam()
	{
		AudioController.PlaySound("Zvyk krana", StreamGroup.FX, 1f, true);
		_movePawPutDownSequence.Play().OnComplete(delegate
		{
			AudioControllerBase.StopSound("Zvyk krana");
			AudioController.PlaySound("Kran", StreamGroup.FX, 1f, true);
			_pawAnimator.SetTrigger("put_down");
			_animationStates = Enumerators.AnimationStates.STATE_ANIMATION_IS_PLAYING;
			DOVirtual.DelayedCall(3f, delegate
			{
				_animationStates = Enumerators.AnimationStates.STATE_ANIMATION_IS_NOT_PLAYING;
				AudioControllerBase.StopSound("Kran");
			});
			DOVirtual.DelayedCall(1.5f, delegate
			{
				AudioController.PlaySound("Pokozili brevno");
			});
		});
	}

	/// <summary>
	/// Five-year remote input; the status button works only while lit.
	/// </summary>
	private void CheckMoveSide()
	{
		Vector2 point;
		if (Input.GetMouseButtonDown(0))
		{
			point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Collider2D hit = Physics2D.OverlapPoint(point);
			if (hit)
			{
				// Left and right are separate checks, so one press sets whichever names match.
				if (hit.name.Contains("Remote_left"))
				{
					_buttonLeftPressed = true;
				}
				if (hit.name.Contains("Remote_right"))
				{
					_buttonRightPressed = true;
				}
				// The status button acts by state: in STATE_START it grabs, while carrying it
				// drops, and in both cases the light is turned off.
				if (hit.name.Contains("Remote_status") && _holoStates == Enumerators.HoloStates.STATE_ON)
				{
					if (_sceneStates == Enumerators.SawmilStates.STATE_START)
					{
						PickUpBeam();
						_remoteStatusAnimator.SetTrigger("stopHolo");
						_holoStates = Enumerators.HoloStates.STATE_OFF;
						_sceneStates = Enumerators.SawmilStates.STATE_BEAM_IS_PICK_UP;
					}
					else if (_sceneStates == Enumerators.SawmilStates.STATE_BEAM_IS_PICK_UP)
					{
						PutDownBeam();
						_remoteStatusAnimator.SetTrigger("stopHolo");
						_holoStates = Enumerators.HoloStates.STATE_OFF;
						_sceneStates = Enumerators.SawmilStates.STATE_BEAM_IS_PUT_DOWN;
					}
				}
			}
		}
		// Any release lets go of the buttons, also one off the remote.
		if (!Input.GetMouseButtonUp(0))
		{
			return;
		}
		// Clearing the flags stops MovePaws moving the paw on the next frame.
		_buttonLeftPressed = false;
		_buttonRightPressed = false;
		AudioControllerBase.StopSound("Zvyk krana");
		AudioControllerBase.StopSound("Kran");
	}

	/// <summary>
	/// Runs once per drop: STATE_NONE is set at once, and all delays count from the frame the paw
	/// starts moving to the saw.
	/// </summary>
	private void SawimgBeam()
	{
		if (_sceneStates != Enumerators.SawmilStates.STATE_BEAM_IS_PUT_DOWN)
		{
			return;
		}
		_sceneStates = Enumerators.SawmilStates.STATE_NONE;
		float particlesDelay = 0f;
		float sawAnimationDelay = 0f;
		float boardsDelay = 0f;
		// The two-year delays are longer than the five-year ones; any other age leaves all three
		// at 0.
		if (_ageStates == Enumerators.Age.STATE_TWO_YEARS)
		{
			particlesDelay = 5.3f;
			sawAnimationDelay = 4.18f;
			boardsDelay = 9.3f;
		}
		else if (_ageStates == Enumerators.Age.STATE_FIVE_YEARS)
		{
			particlesDelay = 4f;
			sawAnimationDelay = 2.88f;
			boardsDelay = 8f;
		}
		DOVirtual.DelayedCall(particlesDelay, delegate
		{
			_sawingBeam.Play();
			if (!AudioControllerBase.IsSoundPlaying("Pilit derevo"))
			{
				AudioController.PlaySound("Pilit derevo", StreamGroup.FX, 1f, true);
			}
		});
		DOVirtual.DelayedCall(sawAnimationDelay, delegate
		{
			_sawingAnimator.SetTrigger("start");
		});
		// Shows this round's piece group and sets STATE_PART_2, which the age's next step turns
		// into the shelf phase.
		DOVirtual.DelayedCall(boardsDelay, delegate
		{
			_sawingBeams[_iteration].SetActive(true);
			_sawingAnimator.SetTrigger("beam_appear");
			_sceneStates = Enumerators.SawmilStates.STATE_PART_2;
			AudioControllerBase.StopSound("Pilit derevo");
			AudioController.PlaySound("Kolyat derevo");
		});
	}

	/// <summary>
	/// Five-year flow: 2 s after sawing the remote leaves and the camera turns to the shelves, then
	/// dragging runs each frame until no piece is left.
	/// </summary>
	private void NextPart()
	{
		if (_sceneStates == Enumerators.SawmilStates.STATE_PART_2)
		{
			_sceneStates = Enumerators.SawmilStates.STATE_NONE;
			DOVirtual.DelayedCall(2f, delegate
			{
				_remoteControlAnimator.SetTrigger("leave");
				_mainCameraAnimator.SetTrigger("next_level");
				_sceneStates = Enumerators.SawmilStates.DRAG_BEAM_ON_SHELF;
				// The shelf prompt waits for the clip the remote animator reports when the leave
				// trigger is set.
				DOVirtual.DelayedCall(_remoteControlAnimator.GetCurrentAnimatorClipInfo(0)[0].clip.length, delegate
				{
					_audioStates = Enumerators.AudioStates.STATE_EXPAND_BOARDS;
				});
			});
		}
		if (_sceneStates == Enumerators.SawmilStates.DRAG_BEAM_ON_SHELF)
		{
			DragBeamOnShelf();
		}
		if (IsAllObjectsDrag() && _sceneStates == Enumerators.SawmilStates.DRAG_BEAM_ON_SHELF)
		{
			_sceneStates = Enumerators.SawmilStates.DRAG_ALL_BEAMS_ON_CHELF;
		}
	}

	/// <summary>
	/// Starts the next round once all pieces are placed: camera, remote and saw go back, the round
	/// count rises, and the transporter runs again because the state is STATE_START.
	/// </summary>
	private void ResetScene()
	{
		if (_sceneStates != Enumerators.SawmilStates.DRAG_ALL_BEAMS_ON_CHELF)
		{
			return;
		}
		sawmillFingerTutorial.StopFinger();
		if (!AudioControllerBase.IsSoundPlaying("Ekskalatop"))
		{
			AudioController.PlaySound("Ekskalatop", StreamGroup.FX, 1f, true);
		}
		_sceneStates = Enumerators.SawmilStates.STATE_START;
		_mainCameraAnimator.SetTrigger("reset_level");
		_remoteControlAnimator.SetTrigger("enter");
		// After the fifth round this reaches 5, which EndGame handles in the same frame.
		_iteration++;
		_sawingAnimator.SetTrigger("reset");
		// The looping sound started above stops after the camera clip reported now.
		DOVirtual.DelayedCall(_mainCameraAnimator.GetCurrentAnimatorClipInfo(0)[0].clip.length, delegate
		{
			AudioControllerBase.StopSound("Ekskalatop");
			DOVirtual.DelayedCall(0.5f, delegate
			{
			});
		});
		// Rebuilds the 0.7 s paw tweens for the next round.
		InitSequence(0.7f);
	}

	/// <summary>
	/// True when no child of the current group is active, including when every child has been
	/// destroyed.
	/// </summary>
	private bool IsAllObjectsDrag()
	{
		for (int i = 0; i < _sawingBeams[_iteration].transform.childCount; i++)
		{
			if (_sawingBeams[_iteration].transform.GetChild(i).gameObject.activeSelf)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Five rounds, 0 to 4, end the game; no branch in Update acts on STATE_END_GAME.
	/// </summary>
	private void EndGame()
	{
		if (_iteration > 4)
		{
			sawmillFingerTutorial.StopFinger();
			// Killing the prompt tween stops any pending follow-up prompt from playing.
			_audio.Kill();
			AudioController.GetGroup(StreamGroup.VOICE).Release();
			AudioController.GetGroup(StreamGroup.FX).Release();
			_iteration = 0;
			_audioStates = Enumerators.AudioStates.STATE_NONE;
			_sceneStates = Enumerators.SawmilStates.STATE_END_GAME;
			LevelStatisticsPanel.Instance.ScoringLevelInTime();
		}
	}

	/// <summary>
	/// Selects the tapped piece for dragging, tints it and turns every other piece of the group
	/// back to white.
	/// </summary>
	private void FillBeams(Collider2D colliderTouched)
	{
		_draggableObject = colliderTouched.gameObject;
		// Starts the drag from the press position, so the first delta is not measured from an
		// earlier drag.
		_currentMousePos = Input.mousePosition;
		for (int i = 0; i < _sawingBeams[_iteration].transform.childCount; i++)
		{
			_sawingBeams[_iteration].transform.GetChild(i).transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f);
		}
		_draggableObject.GetComponent<SpriteRenderer>().color = new Color(0.627451f, 1f, 1f, 1f);
	}

	/// <summary>
	/// A match shows the shelf's first free slot and destroys the piece together with its parent; a
	/// mismatch keeps the piece selected so DragBeamOnShelf sends it back.
	/// </summary>
	private void LetGoDraggableObject(Collider2D colliderTouched, string name)
	{
		if (_draggableObject.name == name)
		{
			for (int i = 0; i < colliderTouched.gameObject.transform.childCount; i++)
			{
				if (!colliderTouched.gameObject.transform.GetChild(i).gameObject.activeSelf)
				{
					colliderTouched.gameObject.transform.GetChild(i).gameObject.SetActive(true);
					break;
				}
			}
			AudioController.PlaySound("Zvyk zaleta");
			UnityEngine.Object.Destroy(_draggableObject.transform.parent.gameObject);
			_draggableObject = null;
		}
		else
		{
			// The wrong-shelf prompt plays only in round 0, since AudioCtrl returns in later
			// rounds.
			_audioStates = Enumerators.AudioStates.STATE_WRONG_SHELF;
		}
	}

	/// <summary>
	/// Five-year drag: press picks a piece by exact name, holding moves it by the pointer delta,
	/// and release checks what lies under the pointer.
	/// </summary>
	private void DragBeamOnShelf()
	{
		if (Input.GetMouseButtonDown(0))
		{
			Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Collider2D hit = Physics2D.OverlapPoint(point);
			if (hit)
			{
				switch (hit.name)
				{
				case "square":
					FillBeams(hit);
					break;
				case "crust":
					FillBeams(hit);
					break;
				case "octagon":
					FillBeams(hit);
					break;
				case "hexagon":
					FillBeams(hit);
					break;
				case "rectangle":
					FillBeams(hit);
					break;
				case "triangle":
					FillBeams(hit);
					break;
				}
			}
		}
		// _prevMousePos takes the last frame's position before the new one is read, so each frame
		// adds only that frame's movement.
		if (Input.GetMouseButton(0) && _draggableObject)
		{
			_prevMousePos = _currentMousePos;
			_currentMousePos = Input.mousePosition;
			Vector3 mouseDelta = GetMouseDeltaWorld();
			_draggableObject.transform.position += mouseDelta;
		}
		if (!Input.GetMouseButtonUp(0) || !_draggableObject)
		{
			return;
		}
		// The piece's own collider is turned off for the test so the point hits the shelf under it
		// rather than the piece.
		_draggableObject.GetComponent<Collider2D>().enabled = false;
		Vector2 dropPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		Collider2D dropHit = Physics2D.OverlapPoint(dropPoint);
		_draggableObject.GetComponent<Collider2D>().enabled = true;
		if (dropHit)
		{
			switch (dropHit.name)
			{
			case "Shelf_square":
				LetGoDraggableObject(dropHit, "square");
				break;
			case "Shelf_crust":
				LetGoDraggableObject(dropHit, "crust");
				break;
			case "Shelf_octagon":
				LetGoDraggableObject(dropHit, "octagon");
				break;
			case "Shelf_hexagon":
				LetGoDraggableObject(dropHit, "hexagon");
				break;
			case "Shelf_rectangle":
				LetGoDraggableObject(dropHit, "rectangle");
				break;
			case "Shelf_triangle":
				LetGoDraggableObject(dropHit, "triangle");
				break;
			}
		}
		// Still set after a wrong shelf or a drop on nothing: the piece slides back to its
		// parent's position in 0.5 s and is deselected.
		if (_draggableObject != null)
		{
			_draggableObject.transform.DOMove(_draggableObject.transform.parent.position, 0.5f);
			_draggableObject = null;
		}
	}
}
