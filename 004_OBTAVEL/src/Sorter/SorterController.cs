/*
 * Runs a sorting mini-game in which parts appear on a conveyor, move toward the player, and are
 * sent into the active left or right box or dropped off the belt. Update drives a state machine
 * held in _sceneStates: an intro voice, a 7-second wait, then a playing phase that reveals one
 * inactive conveyor child at a time with a 1.3 second pause after each. The age read in Start
 * chooses the input: age two sorts by tapping, age five by swiping. A matching part grows that
 * side's fill scale. The round ends when both scales reach 1 or the 60-second clock runs out, and
 * both endings kill tweens with id 1 and report to LevelStatisticsPanel.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using OBTAVEL;
using UnityEngine;
using UnityEngine.UI;

namespace Sorter
{
	public class SorterController : MonoBehaviour
	{
		[SerializeField] Animator _pawAnimator;
		[SerializeField] private ParticleSystem _gearsParticle;
		[SerializeField] private GameObject _transporterFasteners;
		[SerializeField] private GameObject _fillingBoxScale;
		[SerializeField] private GameObject gmFingerHint;
		
		/// <summary>
		/// Fill bars found in Start as the first grandchild under each child of _fillingBoxScale;
		/// their Y scale is that side's progress, and the round is won when both reach 1.
		/// </summary>
		private Transform _leftScale;
		private Transform _rightScale;
		
		private Sequence _scaleIncrement;
		
		[SerializeField] private Animator _boxesAnimator;
		[SerializeField] private GameObject _clock;
		
		private Timer _clockTimer = new Timer();
		
		/// <summary>
		/// Keyed by index in Start, so the inspector order of _boxObjects must match the enum: the
		/// fourth element becomes Gear.
		/// </summary>
		private Dictionary<BoxesType, GameObject> _boxes = new Dictionary<BoxesType, GameObject>();
		private bool fingerHint;

		/// <summary>
		/// Latest voice delayed call; the swipe handlers check IsPlaying on it so the wrong-box
		/// line is not restarted while one is pending, and both game-over paths kill it.
		/// </summary>
		private Tween _audio;

		private enum BoxesType
		{
			Bolt     = 0,
			External = 1,
			Screws   = 2,
			Gear     = 3,
			Shim     = 4,
			Pipe     = 5,
			/// <summary>
			/// Returned by WhichBoxActive when no box on the requested side is active.
			/// </summary>
			Null
		}

		[SerializeField] GameObject[] _boxObjects;
		
		private Enumerators.SorterStates _sceneStates;
		private Enumerators.Age _ageStates;
		private Enumerators.AudioStates _audioStates;

		private float _delay = 12f;
		/// <summary>
		/// Next time the paw gets put_down: 16 seconds after Start, then every _delay seconds.
		/// </summary>
		private float _endTime;
		private bool _swipeDetected;
		private Vector2 _prevMousePos;
		private Vector2 _currentMousePos;
		private Vector2 _mouseDeltaSwipe;
		/// <summary>
		/// Collider under the pointer at press time; the swipe code keeps using it on later frames
		/// while the button is held.
		/// </summary>
		private Collider2D _dragCollider;

		public static event Callback tapOnElement;
		
		/// <summary>
		/// Turns the last frame's screen-space pointer movement into world units, which is the unit
		/// of the swipe thresholds 0.5 and 1 below.
		/// </summary>
		private Vector2 GetMouseDeltaWorld()
		{
			return Camera.main.ScreenToWorldPoint(_currentMousePos) - Camera.main.ScreenToWorldPoint(_prevMousePos);
		}

		private void Start()
		{
			AudioController.Release();
			
			AudioController.PlayMusic("BGSorter", 1f, true);
			AudioController.PlaySound("Zavod", StreamGroup.FX, 1f, true);

			_sceneStates = Enumerators.SorterStates.STATE_NONE;
			_audioStates = Enumerators.AudioStates.STATE_START_AUDIO;
			_endTime = Time.time + 16;
			_leftScale = _fillingBoxScale.transform.GetChild(0).GetChild(0);
			_rightScale = _fillingBoxScale.transform.GetChild(1).GetChild(0);
			// Only ages 2 and 5 set a mode, and only age 2 enables the finger hint.
			if (BufferManager.GetVar<int>(BufferManagerData.Vars.Age) == 2)
			{
				fingerHint = true;
				_ageStates = Enumerators.Age.STATE_TWO_YEARS;
			}
			if (BufferManager.GetVar<int>(BufferManagerData.Vars.Age) == 5)
			{
				_ageStates = Enumerators.Age.STATE_FIVE_YEARS;
			}

			for (int i = 0; i < _boxObjects.Length; i++)
				_boxes.Add( (BoxesType)i, _boxObjects[i]);
		}

		private void Update()
		{
			// True only on the first frame, because _audioStates is cleared at once. The intro
			// voice waits its returned length plus 0.5 seconds, and the age-specific prompt then
			// follows 2 seconds later.
			if (_sceneStates == Enumerators.SorterStates.STATE_NONE && _audioStates == Enumerators.AudioStates.STATE_START_AUDIO)
			{
				_audioStates = Enumerators.AudioStates.STATE_NONE;
				AudioController.GetGroup(StreamGroup.VOICE).Release();
				_audio = DOVirtual.DelayedCall(AudioController.PlaySound("p-65_1", StreamGroup.VOICE, 1f) + 0.5f, () =>
				{
					_sceneStates = Enumerators.SorterStates.STATE_START;
					if (_ageStates == Enumerators.Age.STATE_FIVE_YEARS)
					{
						_audio = DOVirtual.DelayedCall(2, () =>
						{
							AudioController.PlaySound("p-136", StreamGroup.VOICE, 1f);
						});
					}
					else if (_ageStates == Enumerators.Age.STATE_TWO_YEARS)
					{
						_audio = DOVirtual.DelayedCall(2, () =>
						{
							AudioController.PlaySound("p-99", StreamGroup.VOICE, 1f);
						});
					}
				});
			}
			
			// Also true on the first frame, because the block above changes only the audio state
			// synchronously. Seven seconds later the playing phase, the looping timer sound and
			// the 60-second clock start.
			if (_sceneStates == Enumerators.SorterStates.STATE_NONE)
			{
				_pawAnimator.SetTrigger("pick_up");
				_sceneStates = Enumerators.SorterStates.STATE_START;
				
				DOVirtual.DelayedCall(7, () =>
				{
					_sceneStates = Enumerators.SorterStates.STATE_PLAYING;
					AudioController.PlaySound("Timer", StreamGroup.FX, 1f, true);
					_clockTimer.Init(60);
					LevelStatisticsPanel.Instance.StartTimer();
				}, false);
			}
			
			if (Time.time > _endTime)
			{
				_endTime = Time.time + _delay;
				_pawAnimator.SetTrigger("put_down");
			}

			if (_sceneStates == Enumerators.SorterStates.STATE_PLAYING)
			{
				// Spawns only while some conveyor child is inactive. The loop below retries random
				// indices until it finds an inactive one, and it ends because at least one exists.
				if (!AllFastenersIsActive())
				{
					if (fingerHint)
					{
						gmFingerHint.SetActive(true);
					}
					var fastenerIndex = UnityEngine.Random.Range(0, _transporterFasteners.transform.childCount);
					// Integer Random.Range excludes the upper bound, so the local X falls between
					// -0.94 and 0.999.
					var fastenerPosX = (float) UnityEngine.Random.Range(-940, 1000) / 1000;
					while (_transporterFasteners.transform.GetChild(fastenerIndex).gameObject.activeSelf) 
					{
						fastenerIndex = UnityEngine.Random.Range(0, _transporterFasteners.transform.childCount);
					}

					_transporterFasteners.transform.GetChild(fastenerIndex).gameObject.SetActive(true);
					_transporterFasteners.transform.GetChild(fastenerIndex).GetComponent<BoxCollider2D>().enabled = true;
					_transporterFasteners.transform.GetChild(fastenerIndex).localPosition = new Vector3(fastenerPosX, 1.43f);
					_transporterFasteners.transform.GetChild(fastenerIndex).localScale = new Vector3(0.2f, 0.2f, 1f);
					MoveFasteners(_transporterFasteners.transform.GetChild(fastenerIndex), fastenerPosX);
					// Dropping to STATE_START blocks further spawns until the delayed call with id
					// 1 restores STATE_PLAYING. Game over kills id 1, so the state is not switched
					// back afterwards.
					_sceneStates = Enumerators.SorterStates.STATE_START;
					DOVirtual.DelayedCall(1.3f, () =>
					{
						_sceneStates = Enumerators.SorterStates.STATE_PLAYING;
					}).id = 1;
				}
			}
			
			if (Input.GetMouseButtonDown(0))
			{
				Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				_dragCollider = Physics2D.OverlapPoint(pos);

				switch (_ageStates)
				{
					case Enumerators.Age.STATE_FIVE_YEARS:
						// Tracking starts at the press point, so the first held frame measures its
						// delta from here.
						_swipeDetected = false;
						_currentMousePos = Input.mousePosition;
						_mouseDeltaSwipe = Vector2.zero;
						break;
					case Enumerators.Age.STATE_TWO_YEARS:
						if (_dragCollider)
						{
							tapOnElement?.Invoke();
							
							// The right box is tried first, then the left; a match returns at once.
							// A part that fits neither box is sent down once, below.
							if (WhichBoxActive("right") != BoxesType.Null)
							{
								if (_dragCollider.name.Contains(WhichBoxActive("right").ToString()))
								{
									// Disabling the collider keeps the part from being hit again
									// while its tween runs.
									_dragCollider.GetComponent<BoxCollider2D>().enabled = false;
									DragFasteners(_dragCollider.transform, 1);
									return;
								}
							}

							if (WhichBoxActive("left") == BoxesType.Null)
							{
								DragDown(_dragCollider.transform);
							}
							else
							{
								if (_dragCollider.name.Contains(WhichBoxActive("left").ToString()))
								{
									_dragCollider.GetComponent<BoxCollider2D>().enabled = false;
									DragFasteners(_dragCollider.transform, -1);
									return;
								}

								DragDown(_dragCollider.transform);
							}
						}
						break;
				}
			}

			// While the button is held, each frame's world delta is summed. Once a threshold is
			// crossed the part is dispatched once, and _swipeDetected ignores the rest of that
			// press.
			if (Input.GetMouseButton(0) && !_swipeDetected)
			{
				if (_ageStates == Enumerators.Age.STATE_FIVE_YEARS)
				{
					_prevMousePos = _currentMousePos;
					_currentMousePos = Input.mousePosition;

					Vector2 mouseDelta = GetMouseDeltaWorld();
					_mouseDeltaSwipe += mouseDelta;
				
					// Mostly horizontal drags only: a summed delta of (0.6, 0.2) sends the part
					// right, while (0.3, 0.1) waits for more movement.
					if (Mathf.Abs(_mouseDeltaSwipe.x) > Mathf.Abs(_mouseDeltaSwipe.y))
					{
						if (_mouseDeltaSwipe.x >= 0.5f && _dragCollider)
						{
							if (WhichBoxActive("right") == BoxesType.Null)
							{
								// p-66 plays only if no voice call is pending; the call lasts the
								// returned length plus 0.8 seconds, which keeps IsPlaying true for
								// that time.
								if (!_audio.IsPlaying())
								{
									AudioController.GetGroup(StreamGroup.VOICE).Release();
									_audio = DOVirtual.DelayedCall(AudioController.PlaySound("p-66", StreamGroup.VOICE, 1f) + 0.8f, () =>
									{
										
									});
								}

								_dragCollider.GetComponent<BoxCollider2D>().enabled = false;
								DragWrongFasteners(_dragCollider.transform, 1);
							}
							else
							{
								if (_dragCollider.name.Contains(WhichBoxActive("right").ToString()))
								{
									_dragCollider.GetComponent<BoxCollider2D>().enabled = false;
									DragFasteners(_dragCollider.transform, 1);
								}
								else
								{
									if (!_audio.IsPlaying())
									{
										AudioController.GetGroup(StreamGroup.VOICE).Release();
										_audio = DOVirtual.DelayedCall(AudioController.PlaySound("p-66", StreamGroup.VOICE, 1f) + 0.8f, () =>
										{
											
										});
									}
									
									_dragCollider.GetComponent<BoxCollider2D>().enabled = false;
									DragWrongFasteners(_dragCollider.transform, 1);
								}
							}

							_mouseDeltaSwipe = Vector2.zero;
							_swipeDetected = true;
						}

						if (_mouseDeltaSwipe.x <= -0.5f && _dragCollider)
						{
							if (WhichBoxActive("left") == BoxesType.Null)
							{
								if (!_audio.IsPlaying())
								{
									AudioController.GetGroup(StreamGroup.VOICE).Release();
									_audio = DOVirtual.DelayedCall(AudioController.PlaySound("p-66", StreamGroup.VOICE, 1f) + 0.8f, () =>
									{
										
									});
								}

								_dragCollider.GetComponent<BoxCollider2D>().enabled = false;
								DragWrongFasteners(_dragCollider.transform, -1);
							}
							else
							{
								if (_dragCollider.name.Contains(WhichBoxActive("left").ToString()))
								{
									_dragCollider.GetComponent<BoxCollider2D>().enabled = false;
									DragFasteners(_dragCollider.transform, -1);
								}
								else
								{
									if (!_audio.IsPlaying())
									{
										AudioController.GetGroup(StreamGroup.VOICE).Release();
										_audio = DOVirtual.DelayedCall(AudioController.PlaySound("p-66", StreamGroup.VOICE, 1f) + 0.8f, () =>
										{
											
										});
									}
									
									_dragCollider.GetComponent<BoxCollider2D>().enabled = false;
									DragWrongFasteners(_dragCollider.transform, -1);
								}
							}
							
							_mouseDeltaSwipe = Vector2.zero;
							_swipeDetected = true;
						}
					}
					else if (Mathf.Abs(_mouseDeltaSwipe.x) < Mathf.Abs(_mouseDeltaSwipe.y) && _mouseDeltaSwipe.y <= -1f)
					{
						// Reached only for a mostly vertical drag whose summed Y is at most -1, a
						// downward swipe twice as long as the side threshold, and it drops the
						// part.
						if (_dragCollider)
						{
							DragDown(_dragCollider.transform);
							_dragCollider.GetComponent<BoxCollider2D>().enabled = false;
							
							_mouseDeltaSwipe = Vector2.zero;
							_swipeDetected = true;
						}
					}
				}
			}
			
			// Both scales at 1 or more end the round as a win, and the GAME_OVER check keeps this
			// from repeating on later frames.
			if (_leftScale.localScale.y >= 1f)
			{
				if (_rightScale.localScale.y >= 1f)
				{
					if (_sceneStates != Enumerators.SorterStates.STATE_GAME_OVER)
					{
						AudioController.Release();
						_pawAnimator.SetTrigger("idle");
						
						_audio.Kill();
						
						DOTween.Kill(1);
						
						_sceneStates = Enumerators.SorterStates.STATE_GAME_OVER;
						LevelStatisticsPanel.Instance.ScoringLevelInTime();
						gmFingerHint.GetComponent<LevelSorterFinger>().StopFingers();
						gmFingerHint.SetActive(false);
					}
				}
			}

			// Once the clock runs, its label is refreshed every frame. On timeout the score uses
			// the sum of both scales out of a maximum of 2: 0.7 + 0.4 gives 1.1.
			if (_clockTimer.TimerIsInit())
			{
				_clock.transform.GetChild(0).GetComponent<Text>().text = _clockTimer.SecondsToEnd();
				if (_clockTimer.TimeIsOver() && _sceneStates != Enumerators.SorterStates.STATE_GAME_OVER)
				{
					AudioController.Release();
					_pawAnimator.SetTrigger("idle");
					
					_audio.Kill();
						
					DOTween.Kill(1);
					
					_sceneStates = Enumerators.SorterStates.STATE_GAME_OVER;
					print("game over");
					float currentFullnessPercent = _leftScale.localScale.y + _rightScale.localScale.y;
					LevelStatisticsPanel.Instance.ScoringLevelInResult(currentFullnessPercent, 2f);
					gmFingerHint.GetComponent<LevelSorterFinger>().StopFingers();
					gmFingerHint.SetActive(false);
				}
			}
		}

		private void SetNextTypeBox(BoxesType type)
		{
			var boxesCount = _boxObjects.Length;
			for (var i = 0; i < boxesCount; i++)
			{
				if (_boxObjects[i].name.Contains(type.ToString()))
				{
					_boxObjects[i].SetActive(false);
					if (i != boxesCount / 2 - 1 && i != boxesCount - 1) 
						_boxObjects[i + 1].SetActive(true);
					break;
				}
			}
		}

		/// <summary>
		/// True only when every conveyor child is active, which pauses spawning.
		/// </summary>
		private bool AllFastenersIsActive()
		{
			for (int i = 0; i < _transporterFasteners.transform.childCount; i++)
			{
				if (!_transporterFasteners.transform.GetChild(i).gameObject.activeSelf)
					return false;
			}

			return true;
		}
		
		/// <summary>
		/// Over 4.3 seconds the part moves to 2.2 times its spawn X and 1.4 lower while growing to
		/// 1.45. Its children are then destroyed, and it falls 2.5 more and is hidden, which frees
		/// that child for a later spawn.
		/// </summary>
		private void MoveFasteners(Transform fastener, float positionX)
		{
			if (_sceneStates != Enumerators.SorterStates.STATE_GAME_OVER)
			{
				fastener.DOMove(new Vector3((positionX * 2.2f), fastener.position.y - 1.4f, -1), 4.3f);
				fastener.DOScale(new Vector3(1.45f, 1.45f, 1f), 4.3f).OnComplete(() =>
				{
					if (fastener.transform.childCount > 0)
					{
						for (int i = 0; i < fastener.childCount; i++)
						{
							Destroy(fastener.transform.GetChild(i).gameObject);
						}
					}

					fastener.DOMove(new Vector3(0, (fastener.position.y - 2.5f), -1), 1).OnComplete(() =>
					{
						fastener.gameObject.SetActive(false);
					});
				});
			}
		}

		private void DragDown(Transform fastener)
		{
			AudioController.PlaySound("Zvyk zaleta", StreamGroup.FX, 1f);
			// Kills the part's running conveyor tweens so they do not pull against the drop.
			fastener.DOKill();
			
			fastener.DOMove(new Vector3(0, (fastener.position.y - 2), -1), 1).OnComplete(() =>
			{
				fastener.gameObject.SetActive(false);
			});
		}

		/// <summary>
		/// Direction 1 sends the part right and -1 sends it left, along a curved path through (±6,
		/// -1.5) to (±8, -4.5).
		/// </summary>
		private void DragFasteners(Transform fastener, int direction)
		{
			AudioController.PlaySound("Zvyk zaleta", StreamGroup.FX, 1f);
			var path = new Vector3[]
			{
				new Vector3((6 * direction), -1.5f),
				new Vector3((8 * direction), -4.5f)
			};
			
			fastener.DOKill();
			
			fastener.DOPath(path, 3, PathType.CatmullRom, PathMode.Sidescroller2D).OnComplete(() =>
			{
				fastener.gameObject.SetActive(false);
			});

			// The Y scale is rounded to one decimal before 0.1 is added, so steps land on tenths:
			// 0.3 becomes 0.4, and 0.9 becomes 1.0. Calls at 0.95 or more leave the scale
			// unchanged.
			if (direction > 0)
			{
				if (_rightScale.localScale.y < 0.95f)
				{
					var prev = (float) Math.Round(_rightScale.localScale.y, 1);
					_rightScale.DOScaleY(prev + 0.1f, 0.3f);
				}
			}
			else if (direction < 0)
			{
				if (_leftScale.localScale.y < 0.95f)
				{
					var prev = (float) Math.Round(_leftScale.localScale.y, 1);
					_leftScale.DOScaleY(prev + 0.1f, 0.3f);
				}
			}
		}
		
		private void DragWrongFasteners(Transform fastener, int direction)
		{
			AudioController.PlaySound("Zvyk zaleta", StreamGroup.FX, 1f);
			// Sorting order 7 draws the rejected part in front while it flies past the box, and it
			// drops back to 5 when the part is hidden.
			fastener.GetComponent<SpriteRenderer>().sortingOrder = 7;
			fastener.DOKill();
			
			fastener.DOMove((Vector2.right * 4.2f * direction) + (Vector2.down * 3.1f), 0.9f).OnComplete(() =>
			{
				fastener.DOMove(new Vector2(1 * direction, -5.5f), 1.2f).SetEase(Ease.OutQuint).OnComplete(() =>
				{
					fastener.GetComponent<SpriteRenderer>().sortingOrder = 5;
					fastener.gameObject.SetActive(false);	
				});
			});
		}

		/// <summary>
		/// Returns the first active box, in the dictionary's order, whose parent name contains side
		/// once lowercased, so side must be passed in lower case as "right" or "left".
		/// </summary>
		private BoxesType WhichBoxActive(string side)
		{
			foreach (var box in _boxes)
			{
				if (box.Value.transform.parent.name.ToLower().Contains(side))
					if (box.Value.activeSelf)
						return box.Key;
			}
			return BoxesType.Null;
		}
	}
}
