/*
 * Runs a sculpture-building mini-game. One of five sculptures is picked at random, and its parts
 * are shuffled onto up to eight buttons. The player picks a part; a welding truck fetches it and
 * places it on the matching place of the silhouette. Once every part is in place, stars appear and
 * are welded one by one. After that, a crane lifts the sculpture onto a podium and the level is
 * scored. Age, read in Awake, selects the flow: at 5 the player picks places (green or red
 * feedback) and drives the crane with the left, right and catch panel; at 2 parts place themselves
 * and the silhouette and podium colliders are enabled instead of the panel. The randTypeSculputre
 * index, four int lists and the flags polled in Update carry the state between these steps, and a
 * static event fires at each step.
 */
using DG.Tweening;
using OBTAVEL;
using OBTAVEL.Audio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Sculpture {
	public class SC_MainScript : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake to the most recently awakened instance. AnimationTakePart and
		/// AnimationWelldingStars call back through it.
		/// </summary>
		public static SC_MainScript Inst;
		public Scenes target;
		private AnimatorClipInfo[] clInf;
		private AnimationClip clip;
        public Sprite[] arrayElemOfAtlases = new Sprite[16];

        public Animator animStar, animWellding, animCranCar;
		public ParticleSystem partWeld;
		public GameObject gmAudioHint;
		public GameObject gmFingerHint;
		public GameObject pawCran, pawCranParent, arrowCran, objCran, podium;
		public GameObject objPointStartCran, objTrWelding, objPointStartTW, objPointBackTW, objMainPointSculpture;
		public GameObject objAllPanelButtons, objAnimRedButton;
		public GameObject objBtnRight, objBtnLeft;
		public SpriteRenderer sprActiveButLeft, sprActiveButRight, sprDisactiveButLeft, sprDisactiveButRight, currentPartImg;
		public GameObject objCamera;
		public List<GameObject> objListPointsParts;
		public List<GameObject> objListSiluets;
		public List<GameObject> objButtonsParts;
		/// <summary>
		/// The place, sprite and star lists are chosen by randTypeSculputre: 0 Globe, 1 Fish, 2
		/// Horse, 3 Dragon, 4 Ship. A place's index equals the index of the part that belongs
		/// there, because both ages only place part p on place p.
		/// </summary>
		public List<GameObject> objBPlacesGlobe, objBPlacesFish, objBPlacesHorse, objBPlacesDragon, objBPlacesShip;
		public GameObject Shine, SalutPrefab;
		/// <summary>
		/// intListButt maps each part button slot to the sculpture part it shows. intListColl maps
		/// the same slot to an index into the massPolygColls arrays (Globe 0-2, Fish 3-6, Horse
		/// 7-10, Dragon 11-15, Ship 16-23). intListWinParts holds one placed flag (0/1) per part,
		/// and intListWinStars one welded flag (0/1) per star.
		/// </summary>
		public List<int> intListButt, intListColl, intListWinParts, intListWinStars;
		public List<Sprite> sprSC_0_Globe, sprSC_1_Fish, sprSC_2_Horse, sprSC_3_Dragon, sprSC_4_Ship;
		public List<GameObject> objListButtGlobeStars, objListButtFishStars, objListButtHorseStars, objListButtDragonStars, objListButtShipStars;
		/// <summary>
		/// Shared by both paw checks. It lets p-55 play once per approach and is re-armed whenever
		/// the paw leaves the target.
		/// </summary>
		private bool redBtnHint = true;
		private bool whereStandHint = true;
		/// <summary>
		/// Polled by Update. blockCran turns the crane arrow. checkSculpture and checkPodium drive
		/// the red-button check and decide what ButtonCatch does. At most one of the two is true at
		/// a time, and during a take or stand neither is.
		/// </summary>
		private bool blockCran, checkSculpture, checkPodium;
		private bool audioHint;
		private bool fingerHint;

		/// <summary>
		/// 21 lies outside the 0-7 range of part and place indices, so a place tapped before any
		/// part has been picked can't match it.
		/// </summary>
		private int choosedPart = 21;
		private int choosedPlace = 21;
		private int randTypeSculputre;
		private int muchOfParts;
		private int randPartsSculpture;
		private int randColliders;
		private int spec;
		private int muchStars;
		private int trueParts;
		/// <summary>
		/// Only 2 and 5 are handled. Any other value skips every age branch, including the truck
		/// move in ButtonsPartsOfSculpture.
		/// </summary>
		private int Age;
		private float phraseRepeatRate = 5f;

		//events
		public static event CallBack partTaken, allPartsStanded, allStarsWellding, partStand, starPushed, buttonsPultPushed, sculptureCatch, sculptureStand;

		/// <summary>
		/// Runs before Start, so Age is already set when Start branches on it.
		/// </summary>
		void Awake()
		{
			Inst = this;
			Age =  BufferManager.GetVar<int>(BufferManagerData.Vars.Age);
		}

		/// <summary>
		/// Plays "Ptizu" every delay seconds for as long as the coroutine lives; the first sound
		/// comes after one full delay.
		/// </summary>
		IEnumerator PlayLoopSoundWithDelay(float delay)
		{
			while(true)
			{
				yield return new WaitForSeconds(delay);
				AudioController.PlaySound("Ptizu", StreamGroup.FX, 1f, false);
			}
		}

		void Start()
		{
			// Releasing the voice group first stops any phrase still playing before the intro.
			AudioController.GetGroup (StreamGroup.VOICE).Release();        
			AudioController.PlaySound("Byldozer", StreamGroup.FX, 1f, true);
			OBTAVEL.Audio.AudioControllerBase.PlayMusic("BGSorter", 1f, true);

			StartCoroutine(PlayLoopSoundWithDelay(8f));

			if (audioHint) {
				gmAudioHint.SetActive (true);
			}

			// time is the length of p-98, or 0 if it didn't play. It delays the age-specific
			// follow-up phrase until p-98 has ended.
			float time = Phrase("p-98");

			partWeld.Stop ();

			LevelStatisticsPanel.Instance.StartTimer();

			// The integer Range excludes its max, so the type is 0..4.
			randTypeSculputre = UnityEngine.Random.Range (0, 5);
			if (Age == 2) {
				fingerHint = true;
				if (fingerHint) {
					gmFingerHint.SetActive (true);
				}
				print ("age2");
				DOVirtual.DelayedCall (time, delegate {
					Phrase ("p-99");
				});
				// Place colliders stay off until a part has been fetched. AnimationTakePart turns
				// them on for age 5.
				CollsPlaceSculpture(false);
			}
			if (Age == 5) {
				print ("age5");
				DOVirtual.DelayedCall (time, delegate {
					Phrase ("p-100");
				});
				CollsPlaceSculpture(false);
			}

			// Eight placeholders give ColliderControl slots 0..7 to overwrite by index. 55 matches
			// no part index, so its Contains test ignores the slots left unused. All buttons are
			// hidden here, and ColliderControl shows only the ones this sculpture needs.
			for (int i = 0; i < 8; i++) {
				objButtonsParts [i].SetActive (false);
				intListButt.Add (55);
				intListColl.Add (55);
			}
			objListSiluets [randTypeSculputre].SetActive (true);

			// Part counts per sculpture are Globe 3, Fish 4, Horse 4, Dragon 5, Ship 8. The same
			// counts are written out again in CollsPartsGrount, CollsPlaceSculpture and
			// ButtonMouseUP, so a change must touch all of them.
			if (randTypeSculputre == 0) { //sculpture Globe
				ColliderControl (3, "Globe");
			} else if (randTypeSculputre == 1) { //sculpture Fish
				ColliderControl (4, "Fish");	
			} else if (randTypeSculputre == 2) { //sculpture Horse
				ColliderControl (4, "Horse");
			} else if (randTypeSculputre == 3) { //sculpture Dragon
				ColliderControl (5, "Dragon");
			} else if (randTypeSculputre == 4) { //sculpture Ship
				ColliderControl (8, "Ship");
			}

			// The red button, pressed-state sprites and control panel stay hidden until the crane
			// phase.
			objAnimRedButton.SetActive (false);
			sprActiveButLeft.enabled = false;
			sprActiveButRight.enabled = false;
			objAllPanelButtons.SetActive (false);
		}

		void Update()
		{
			if (blockCran) {
				RotateArrowToPaw ();
			}
			if (checkSculpture) {
				CheckPawPositionToSculpture ();
			}
			if (checkPodium) {
				CheckPawPositionToPodium ();
			}
        }

        public int GetAge(){
			return Age;
		}

		/// <summary>
		/// Returns the clip length so callers can chain the next phrase with DOVirtual.DelayedCall.
		/// Returns 0 when no localized clip exists or the same phrase is already playing, and a
		/// chained phrase then starts at once. Releasing the voice group cuts off any other phrase,
		/// so only one plays at a time.
		/// </summary>
		public float Phrase(string phrase)
		{
			AudioClip clip = LocalizationManager.GetSound (phrase);
			if (clip != null && !AudioControllerBase.IsSoundPlaying(phrase))
            {
	            AudioController.GetGroup (StreamGroup.VOICE).Release();
	            var clipLength = clip.length;
                AudioController.PlaySound(phrase, StreamGroup.VOICE, 1f, false);
				return clipLength;
			}
			return 0;
        }

	    private void RotateArrowToPaw()
		{
			// Turns the 2D distance between arrow and paw into an angle: distance/16 is treated as
			// radians, converted to degrees and subtracted from 90. Example: 8 units apart gives
			// 0.5, about 28.7°, so the z rotation is about 61.3°. The distance has no sign, so the
			// arrow tilts the same way on either side.
			float distance = Vector2.Distance (arrowCran.transform.position, pawCran.transform.position) / 16;
			distance = distance * 180 / 3.14f;
			arrowCran.transform.rotation = Quaternion.Euler (0, 0,  90 - distance);
        }

		/// <summary>
		/// Starts the crane phase once all stars are welded. The crane drives to the start point in
		/// 2 s; then the paw collider is enabled and checkSculpture is set. At age 5 the panel and
		/// arrow tracking are turned on; at age 2 the silhouette's collider is.
		/// </summary>
		private void ActivateCran()
		{
			objCran.SetActive (true);
			animCranCar.SetTrigger ("Move");
			objCran.transform.DOMoveX (objPointStartCran.transform.position.x, 2f).OnComplete (delegate {
				float time = Phrase("p-104");
				pawCran.gameObject.GetComponent<Collider2D> ().enabled = true;
				animCranCar.SetTrigger ("Idle");
				if (Age == 5) {
					DOVirtual.DelayedCall (time, delegate {
						Phrase ("p-53");
					});
					blockCran = true;
					checkSculpture = true;
					objAllPanelButtons.SetActive (true);
				}
				else{
					DOVirtual.DelayedCall (time, delegate {
						Phrase ("p-105");
					});
					checkSculpture = true;
					objListSiluets [randTypeSculputre].gameObject.GetComponent<BoxCollider2D> ().enabled = true;
				}
			});
		}

		private void CheckPawPositionToSculpture()
		{
			// Within 0.5 world units horizontally counts as over the sculpture. The red button
			// then appears and its collider, found on itself or a parent, is enabled; otherwise
			// both are turned off. Runs every frame while checkSculpture is set.
			if (Mathf.Abs (objListSiluets [randTypeSculputre].transform.position.x - pawCran.transform.position.x) < 0.5) {
				if (redBtnHint) {
					Phrase ("p-55");
					redBtnHint = false;
				}
				objAnimRedButton.SetActive (true);
				if (objAnimRedButton.GetComponentInParent<Collider2D>()) {
					objAnimRedButton.GetComponentInParent<Collider2D>().enabled = true;
				}
			} else {
				redBtnHint = true;
				objAnimRedButton.SetActive (false);
				if (objAnimRedButton.GetComponentInParent<Collider2D>()) {
					objAnimRedButton.GetComponentInParent<Collider2D>().enabled = false;
				}
			}
		}

		private void CheckPawPositionToPodium()
		{
			// Same test with the podium as target, sharing redBtnHint with the sculpture check.
			if (Mathf.Abs (podium.transform.position.x - pawCran.transform.position.x) < 0.5) {
				if (redBtnHint) {
					Phrase ("p-55");
					redBtnHint = false;
				}
				objAnimRedButton.SetActive (true);
				if (objAnimRedButton.GetComponentInParent<Collider2D>()) {
					objAnimRedButton.GetComponentInParent<Collider2D>().enabled = true;
				}
			} else {
				redBtnHint = true;
				objAnimRedButton.SetActive (false);
				if (objAnimRedButton.GetComponentInParent<Collider2D>()) {
					objAnimRedButton.GetComponentInParent<Collider2D>().enabled = false;
				}
			}
		}
            
		/// <summary>
		/// Toggles the polygon collider of every visible part button: slot N uses the singleton
		/// SC_PolygCollsButt_N at index intListColl[N]. Called with false when a part is picked so
		/// no second pick can start, and with true after that part is placed. The parameter shadows
		/// the field; callers pass the field.
		/// </summary>
		private void CollsPartsGrount(int randTypeSculputre, bool isActive)
		{
			if (randTypeSculputre == 0) {
				SC_PolygCollsButt_0.Inst.massPolygColls [intListColl [0]].enabled = isActive;
				SC_PolygCollsButt_1.Inst.massPolygColls [intListColl [1]].enabled = isActive;
				SC_PolygCollsButt_2.Inst.massPolygColls [intListColl [2]].enabled = isActive;
			}
			else if (randTypeSculputre == 1 || randTypeSculputre == 2) {
				SC_PolygCollsButt_0.Inst.massPolygColls [intListColl [0]].enabled = isActive;
				SC_PolygCollsButt_1.Inst.massPolygColls [intListColl [1]].enabled = isActive;
				SC_PolygCollsButt_2.Inst.massPolygColls [intListColl [2]].enabled = isActive;
				SC_PolygCollsButt_3.Inst.massPolygColls [intListColl [3]].enabled = isActive;
			} else if (randTypeSculputre == 3) {
				SC_PolygCollsButt_0.Inst.massPolygColls [intListColl [0]].enabled = isActive;
				SC_PolygCollsButt_1.Inst.massPolygColls [intListColl [1]].enabled = isActive;
				SC_PolygCollsButt_2.Inst.massPolygColls [intListColl [2]].enabled = isActive;
				SC_PolygCollsButt_3.Inst.massPolygColls [intListColl [3]].enabled = isActive;
				SC_PolygCollsButt_4.Inst.massPolygColls [intListColl [4]].enabled = isActive;
			} else if (randTypeSculputre == 4) {
				SC_PolygCollsButt_0.Inst.massPolygColls [intListColl [0]].enabled = isActive;
				SC_PolygCollsButt_1.Inst.massPolygColls [intListColl [1]].enabled = isActive;
				SC_PolygCollsButt_2.Inst.massPolygColls [intListColl [2]].enabled = isActive;
				SC_PolygCollsButt_3.Inst.massPolygColls [intListColl [3]].enabled = isActive;
				SC_PolygCollsButt_4.Inst.massPolygColls [intListColl [4]].enabled = isActive;
				SC_PolygCollsButt_5.Inst.massPolygColls [intListColl [5]].enabled = isActive;
				SC_PolygCollsButt_6.Inst.massPolygColls [intListColl [6]].enabled = isActive;
				SC_PolygCollsButt_7.Inst.massPolygColls [intListColl [7]].enabled = isActive;
			}
		}

		/// <summary>
		/// Toggles the colliders of the first 3, 4, 4, 5 or 8 places of the current sculpture.
		/// </summary>
		private void CollsPlaceSculpture(bool isActive)
		{
			if (randTypeSculputre == 0){
				for (int i = 0; i < 3; i++) {
					objBPlacesGlobe [i].GetComponent<Collider2D> ().enabled = isActive; } }
			else if (randTypeSculputre == 1){
				for (int i = 0; i < 4; i++) {
					objBPlacesFish [i].GetComponent<Collider2D> ().enabled = isActive; } }
			else if (randTypeSculputre == 2){
				for (int i = 0; i < 4; i++) {
					objBPlacesHorse [i].GetComponent<Collider2D> ().enabled = isActive; } }
			else if (randTypeSculputre == 3){
				for (int i = 0; i < 5; i++) {
					objBPlacesDragon [i].GetComponent<Collider2D> ().enabled = isActive; } }
			else if (randTypeSculputre == 4){
				for (int i = 0; i < 8; i++) {
					objBPlacesShip [i].GetComponent<Collider2D> ().enabled = isActive; } }
		}

		/// <summary>
		/// Shuffles part indices onto button slots by rejection. Each draw in [0, muchOfParts) is
		/// kept only if intListButt doesn't hold it yet; otherwise i-- retries the slot. A kept
		/// part p goes to slot i, its collider index is the type offset plus p, and one 0 is
		/// appended to intListWinParts. Example for Fish: draws 2, 2, 0, 3, 1 give intListButt
		/// 2,0,3,1 and intListColl 5,3,6,4, with the second 2 rejected.
		/// </summary>
		private void ColliderControl(int muchOfParts, string name)
		{
			for (int i = 0; i < muchOfParts; i++) {
				// muchOfParts here is the parameter, not the field of the same name.
				randPartsSculpture = UnityEngine.Random.Range (0, muchOfParts); 
				if (!intListButt.Contains (randPartsSculpture)) {
					intListButt [i] = randPartsSculpture;
					intListWinParts.Add (0);
					if (name == "Globe") {
						if (randPartsSculpture == 0) {
							intListColl [i] = 0;
						} else if (randPartsSculpture == 1) {
							intListColl [i] = 1;
						} else if (randPartsSculpture == 2) {
							intListColl [i] = 2;
						}
					} else if (name == "Fish") {
						if (randPartsSculpture == 0) {
							intListColl [i] = 3;
						} else if (randPartsSculpture == 1) {
							intListColl [i] = 4;
						} else if (randPartsSculpture == 2) {
							intListColl [i] = 5;
						} else if (randPartsSculpture == 3) {
							intListColl [i] = 6;
						}
					} else if (name == "Horse") {
						if (randPartsSculpture == 0) {
							intListColl [i] = 7;
						} else if (randPartsSculpture == 1) {
							intListColl [i] = 8;
						} else if (randPartsSculpture == 2) {
							intListColl [i] = 9;
						} else if (randPartsSculpture == 3) {
							intListColl [i] = 10;
						}
					} else if (name == "Dragon") {
						if (randPartsSculpture == 0) {
							intListColl [i] = 11;
						} else if (randPartsSculpture == 1) {
							intListColl [i] = 12;
						} else if (randPartsSculpture == 2) {
							intListColl [i] = 13;
						} else if (randPartsSculpture == 3) {
							intListColl [i] = 14;
						} else if (randPartsSculpture == 4) {
							intListColl [i] = 15;
						}	
					} else if (name == "Ship") {
						if (randPartsSculpture == 0) {
							intListColl [i] = 16;
						} else if (randPartsSculpture == 1) {
							intListColl [i] = 17;
						} else if (randPartsSculpture == 2) {
							intListColl [i] = 18;
						} else if (randPartsSculpture == 3) {
							intListColl [i] = 19;
						} else if (randPartsSculpture == 4) {
							intListColl [i] = 20;
						} else if (randPartsSculpture == 5) {
							intListColl [i] = 21;
						} else if (randPartsSculpture == 6) {
							intListColl [i] = 22;
						} else if (randPartsSculpture == 7) {
							intListColl [i] = 23;
						}
					}
				} else {
					i--;
				}
			}  
				
			// Each button's first child gets the sprite of the part its slot holds, and the button
			// is then shown.
			for (int i = 0; i < muchOfParts; i++) {
				if (name == "Globe") {
					objButtonsParts [i].transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite = sprSC_0_Globe [intListButt [i]];
				} else if (name == "Fish") {
					objButtonsParts [i].transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite = sprSC_1_Fish [intListButt [i]];
				} else if (name == "Horse") {
					objButtonsParts [i].transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite = sprSC_2_Horse [intListButt [i]];
				} else if (name == "Dragon") {
					objButtonsParts [i].transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite = sprSC_3_Dragon [intListButt [i]];
				} else if (name == "Ship") {
					objButtonsParts [i].transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite = sprSC_4_Ship [intListButt [i]];
				}

				objButtonsParts [i].SetActive (true);
			}

			// Same effect as CollsPartsGrount(randTypeSculputre, true), chosen by name instead of
			// by index.
			if (name == "Globe") {
				SC_PolygCollsButt_0.Inst.massPolygColls [intListColl [0]].enabled = true;
				SC_PolygCollsButt_1.Inst.massPolygColls [intListColl [1]].enabled = true;
				SC_PolygCollsButt_2.Inst.massPolygColls [intListColl [2]].enabled = true;
			}
			else if (name == "Fish" || name == "Horse") {
				SC_PolygCollsButt_0.Inst.massPolygColls [intListColl [0]].enabled = true;
				SC_PolygCollsButt_1.Inst.massPolygColls [intListColl [1]].enabled = true;
				SC_PolygCollsButt_2.Inst.massPolygColls [intListColl [2]].enabled = true;
				SC_PolygCollsButt_3.Inst.massPolygColls [intListColl [3]].enabled = true;
			} else if (name == "Dragon") {
				SC_PolygCollsButt_0.Inst.massPolygColls [intListColl [0]].enabled = true;
				SC_PolygCollsButt_1.Inst.massPolygColls [intListColl [1]].enabled = true;
				SC_PolygCollsButt_2.Inst.massPolygColls [intListColl [2]].enabled = true;
				SC_PolygCollsButt_3.Inst.massPolygColls [intListColl [3]].enabled = true;
				SC_PolygCollsButt_4.Inst.massPolygColls [intListColl [4]].enabled = true;
			} else if (name == "Ship") {
				SC_PolygCollsButt_0.Inst.massPolygColls [intListColl [0]].enabled = true;
				SC_PolygCollsButt_1.Inst.massPolygColls [intListColl [1]].enabled = true;
				SC_PolygCollsButt_2.Inst.massPolygColls [intListColl [2]].enabled = true;
				SC_PolygCollsButt_3.Inst.massPolygColls [intListColl [3]].enabled = true;
				SC_PolygCollsButt_4.Inst.massPolygColls [intListColl [4]].enabled = true;
				SC_PolygCollsButt_5.Inst.massPolygColls [intListColl [5]].enabled = true;
				SC_PolygCollsButt_6.Inst.massPolygColls [intListColl [6]].enabled = true;
				SC_PolygCollsButt_7.Inst.massPolygColls [intListColl [7]].enabled = true;
			}
		}
            
		/// <summary>
		/// Resets press feedback. It hides the red button and the pressed pult sprites. Place
		/// highlights become fully transparent, clearing the green or red set by
		/// ConditionForInside_5. Part button tints return to opaque white, clearing the tint set on
		/// pick. Only the places and buttons used by the current sculpture are reset.
		/// </summary>
		public void ButtonMouseUP()
        {
			objAnimRedButton.SetActive (false);
			sprActiveButRight.enabled = false;
			sprActiveButLeft.enabled = false;

			if (randTypeSculputre == 0) {
				for (int i = 0; i < 3; i++) {
					objBPlacesGlobe [i].transform.GetChild (0).GetComponent<SpriteRenderer>().color = new Color32 (255, 255, 255, 0);
					objButtonsParts [i].transform.GetChild (0).GetComponent<SpriteRenderer>().color = new Color32 (255, 255, 255, 255);
				}
			} else if (randTypeSculputre == 1) {
				for (int i = 0; i < 4; i++) {
					objBPlacesFish [i].transform.GetChild (0).GetComponent<SpriteRenderer>().color = new Color32 (255, 255, 255, 0);
					objButtonsParts [i].transform.GetChild (0).GetComponent<SpriteRenderer>().color = new Color32 (255, 255, 255, 255);
				}
			} else if (randTypeSculputre == 2) {
				for (int i = 0; i < 4; i++) {
					objBPlacesHorse [i].transform.GetChild (0).GetComponent<SpriteRenderer>().color = new Color32 (255, 255, 255, 0);
					objButtonsParts [i].transform.GetChild (0).GetComponent<SpriteRenderer>().color = new Color32 (255, 255, 255, 255);
				}
			} else if (randTypeSculputre == 3) {
				for (int i = 0; i < 5; i++) {
					objBPlacesDragon [i].transform.GetChild (0).GetComponent<SpriteRenderer>().color = new Color32 (255, 255, 255, 0);
					objButtonsParts [i].transform.GetChild (0).GetComponent<SpriteRenderer>().color = new Color32 (255, 255, 255, 255);
				}
			} else if (randTypeSculputre == 4) {
				for (int i = 0; i < 8; i++) {
					objBPlacesShip [i].transform.GetChild (0).GetComponent<SpriteRenderer>().color = new Color32 (255, 255, 255, 0);
					objButtonsParts [i].transform.GetChild (0).GetComponent<SpriteRenderer>().color = new Color32 (255, 255, 255, 255);
				}
			}
		}

		/// <summary>
		/// part is the button slot; choosedPart becomes the sculpture part that slot shows.
		/// </summary>
		private void ButtonsPartsOfSculpture(int part)
        {
			// Turning off all part button colliders first blocks a second pick while the truck is
			// busy. AnimationTakePlasePart turns them back on.
			CollsPartsGrount (randTypeSculputre, false);
			if (partTaken != null) {
				partTaken.Invoke ();
			}

			// The truck stops short of the slot's point by this offset: 1 for slots 1, 3 and 5, 3
			// for slots 6 and 7, and 2 otherwise.
			float distance = 2f;
			choosedPart = intListButt [part];
			objButtonsParts [part].transform.GetChild (0).GetComponent<SpriteRenderer> ().color = new Color32 (0, 255, 234, 255);
			objButtonsParts [part].transform.GetChild (0).GetComponent<SpriteRenderer> ().sortingOrder = -1;
			if (part == 7 || part == 6) {
				distance = 3;
			}
			if (part == 1 || part == 3 || part == 5) {
				distance = 1;
			}

            print ("ButtonsPartsOfSculpture: " + part);

			// Duration is distance/10, so the truck moves about 10 units per second, linearly.
			// Example: a truck 12 units from slot 3's point stops at point x minus 1 after 1.2 s.
			// The duration uses the full distance to the point, not to the offset stop.
			if (Age == 2) {
				objTrWelding.transform.DOMoveX (objListPointsParts [part].transform.position.x - distance,
					Vector3.Distance (objTrWelding.transform.position, objListPointsParts [part].transform.position) / 10).SetEase (Ease.Linear).OnComplete (delegate {
            						StartCoroutine ("AnimationTakePart2Age", part);
				});
			}
			if (Age == 5) {
				objTrWelding.transform.DOMoveX (objListPointsParts [part].transform.position.x - distance,
					Vector3.Distance (objTrWelding.transform.position, objListPointsParts [part].transform.position) / 10).SetEase (Ease.Linear).OnComplete (delegate {
						StartCoroutine ("AnimationTakePart", part);
				});
			}
		}

		/// <summary>
		/// Plays the placing animation for place data.index and then records the part as placed.
		/// The blend parameter holds the place index for 1 s, then is set to -5. The wait that
		/// follows is the current layer-0 clip's length minus 1.5 s, so the whole step lasts about
		/// clip length minus 0.5 s.
		/// </summary>
		IEnumerator AnimationTakePlasePart(TakePlasePartData data)
			{
			animWellding.SetFloat (data.paramAnimName, data.index);
				
			yield return new WaitForSeconds (1);

				animWellding.SetFloat (data.paramAnimName, -5);

				clInf = animWellding.GetCurrentAnimatorClipInfo (0);
				clip = clInf [0].clip;
				Debug.Log ("Clip name - " + clip.name);

				yield return new WaitForSeconds (clip.length -1.500f);

				if(!AudioControllerBase.IsSoundPlaying("Sxvatil detali magnitom"))
				{
					AudioController.PlaySound ("Sxvatil detali magnitom", StreamGroup.FX, 1f, false);
				}
				// Child 1 of the place shows the placed part. The place's collider goes off so it
				// can't be used twice, and the part button colliders come back on for the next
				// pick.
				data.parts [data.index].transform.GetChild (1).GetComponent<SpriteRenderer> ().enabled = true;
				currentPartImg.sprite = null;
				data.parts [data.index].GetComponent<Collider2D> ().enabled = false;
				CollsPartsGrount (randTypeSculputre, true);
				// Indexed by place, which equals the part index because only a matching place
				// reaches this.
				intListWinParts [data.index] = 1;
				// The local counter shadows the field. The total can only equal Count at the last
				// entry, and only when every flag is 1, so the completion block runs at most once
				// per call. Example: flags 1,1,0 reach 2 of 3 and nothing happens.
				int trueParts = 0;
								for (int i = 0; i < intListWinParts.Count; i++) {
									if (intListWinParts [i] == 1) {
										trueParts++;
									}
									if (trueParts == intListWinParts.Count) {
										if (allPartsStanded != null) {
											allPartsStanded.Invoke ();
										}
										float time = Phrase ("p-102");
										DOVirtual.DelayedCall (time, delegate {
											Phrase ("p-103");
										});
										// The blend parameter name picks which star set is
										// revealed. Each ActivateButtStars* coroutine also appends
										// that set's flags to intListWinStars.
										switch (data.paramAnimName) {
										case "BlendGlobe":
											StartCoroutine (ActivateButtStarsGlobe (0.2f));
											break;
										case "BlendFish":
											StartCoroutine (ActivateButtStarsFish (0.2f));
											break;
										case "BlendDragon":
											StartCoroutine (ActivateButtStarsDragon (0.2f));
											break;
										case "BlendHorse":
											StartCoroutine (ActivateButtStarsHorse (0.2f));
											break;
										case "BlendShip":
											StartCoroutine (ActivateButtStarsShip (0.2f));
											break;
										default:
											break;
										}
									}
								}
				// After placing, the truck drives back and the place colliders are switched off
				// again.
				objTrWelding.transform.DOLocalMoveX (objPointStartTW.transform.localPosition.x,
					Vector3.Distance (objTrWelding.transform.localPosition, objPointStartTW.transform.localPosition) / 10).OnComplete (delegate {
						CollsPlaceSculpture(false);
					});
		}

		/// <summary>
		/// Age 5 pickup. It fires the Take trigger, waits 1 s and then the rest of the current clip
		/// (length minus 1 s). The button is then hidden and its sprite shown on currentPartImg.
		/// </summary>
		IEnumerator AnimationTakePart(int index)
			{
			animWellding.SetTrigger ("Take");
			yield return new WaitForSeconds (1);
			clInf = animWellding.GetCurrentAnimatorClipInfo (0);
			clip = clInf [0].clip;
			Debug.Log ("Clip name - " + clip.name);
			yield return new WaitForSeconds (clip.length - 1);
			if(!AudioControllerBase.IsSoundPlaying("Sxvatil detali magnitom"))
			{
				AudioController.PlaySound ("Sxvatil detali magnitom", StreamGroup.FX, 1f, false);
			}
			objButtonsParts [index].SetActive (false);
			if (whereStandHint) {
				whereStandHint = false;
				// p-101 plays only on the first pickup.
				Inst.Phrase ("p-101");
			}
			// includeInactive is true because the button was just deactivated, and the search
			// would otherwise skip it.
			currentPartImg.sprite = objButtonsParts [index].GetComponentInChildren<SpriteRenderer> (true).sprite;
			objTrWelding.transform.DOLocalMoveX (objPointStartTW.transform.localPosition.x,
				Vector3.Distance (objTrWelding.transform.localPosition, objPointStartTW.transform.localPosition) / 10).OnComplete (delegate {
					// Places become tappable only once the truck is back, so a place can't be
					// chosen while the part is still in transit.
					CollsPlaceSculpture(true);
				});
		}

		/// <summary>
		/// Age 2 pickup: the same steps without the hint phrase. Once the truck is back, the part
		/// is placed on its own matching place, because choosedPart serves as both part and place
		/// index.
		/// </summary>
		IEnumerator AnimationTakePart2Age(int index)
		{
			animWellding.SetTrigger ("Take");
			yield return new WaitForSeconds (1);
			clInf = animWellding.GetCurrentAnimatorClipInfo (0);
			clip = clInf [0].clip;
			Debug.Log ("Clip name - " + clip.name);
			yield return new WaitForSeconds (clip.length - 1);
			if(!AudioControllerBase.IsSoundPlaying("Sxvatil detali magnitom"))
			{
				AudioController.PlaySound ("Sxvatil detali magnitom", StreamGroup.FX, 1f, false);
			}
			objButtonsParts [index].SetActive (false);
			currentPartImg.sprite = objButtonsParts [index].GetComponentInChildren<SpriteRenderer> (true).sprite;
			objTrWelding.transform.DOLocalMoveX (objPointStartTW.transform.localPosition.x,
				Vector3.Distance (objTrWelding.transform.localPosition, objPointStartTW.transform.localPosition) / 10).OnComplete (delegate {
					ButtonsPlacesOfSculpture (choosedPart);
				});
		}

		/// <summary>
		/// Public no-argument entry points, one per part button slot 0..7.
		/// </summary>
		public void ButtonPart_0()
		{
			ButtonsPartsOfSculpture (0);
		}

		public void ButtonPart_1()
		{
			ButtonsPartsOfSculpture (1);
		}

		public void ButtonPart_2()
		{
			ButtonsPartsOfSculpture (2);
		}

		public void ButtonPart_3()
		{
			ButtonsPartsOfSculpture (3);
		}

		public void ButtonPart_4()
		{
			ButtonsPartsOfSculpture (4);
		}

		public void ButtonPart_5()
		{
			ButtonsPartsOfSculpture (5);
		}

		public void ButtonPart_6()
		{
			ButtonsPartsOfSculpture (6);
		}

		public void ButtonPart_7()
		{
			ButtonsPartsOfSculpture (7);
		}

		/// <summary>
		/// Public no-argument entry points, one per place 0..7.
		/// </summary>
		public void ButtonPlacePart_0()
		{
			ButtonsPlacesOfSculpture (0);
		}

		public void ButtonPlacePart_1()
		{
			ButtonsPlacesOfSculpture (1);
		}

		public void ButtonPlacePart_2()
		{
			ButtonsPlacesOfSculpture (2);
		}

		public void ButtonPlacePart_3() 
		{
			ButtonsPlacesOfSculpture (3);
		}

		public void ButtonPlacePart_4()
		{
			ButtonsPlacesOfSculpture (4);
		}

		public void ButtonPlacePart_5()
		{
			ButtonsPlacesOfSculpture (5);
		}

		public void ButtonPlacePart_6()
		{
			ButtonsPlacesOfSculpture (6);
		}

		public void ButtonPlacePart_7()
		{
			ButtonsPlacesOfSculpture (7);
		}

		/// <summary>
		/// Records the place and routes by age. At 5 it is checked against choosedPart; at 2 the
		/// part is placed at once.
		/// </summary>
		private void ButtonsPlacesOfSculpture(int part)
		{
			choosedPlace = part;
			if (Age == 5) {
				ConditionForInside_5 (part);
			}
			if (Age == 2) {
				EnableTruePartOfSculpture (part);
			}
		}
            
		/// <summary>
		/// Fires partStand and starts the placing coroutine with the blend parameter and place list
		/// of the current sculpture. It is started by name, like the other coroutines here.
		/// </summary>
		private void EnableTruePartOfSculpture(int part)
		{
			if (partStand != null) {
				partStand.Invoke ();
                }
			if (randTypeSculputre == 0) {
				StartCoroutine ("AnimationTakePlasePart", new TakePlasePartData (part, "BlendGlobe", objBPlacesGlobe)); }
			else if (randTypeSculputre == 1) {
				StartCoroutine ("AnimationTakePlasePart", new TakePlasePartData (part, "BlendFish", objBPlacesFish)); }
			else if (randTypeSculputre == 2) {
				StartCoroutine ("AnimationTakePlasePart", new TakePlasePartData (part, "BlendHorse", objBPlacesHorse)); }
			else if (randTypeSculputre == 3) {
				StartCoroutine ("AnimationTakePlasePart", new TakePlasePartData (part, "BlendDragon", objBPlacesDragon)); }
			else if (randTypeSculputre == 4) {
				StartCoroutine ("AnimationTakePlasePart", new TakePlasePartData (part, "BlendShip", objBPlacesShip)); }
		}

		/// <summary>
		/// A match turns off place colliders, tints the place and places the part after 0.3 s. A
		/// mismatch only tints the place, leaving colliders on so another place can be tried. Tints
		/// stay until ButtonMouseUP.
		/// </summary>
		private void ConditionForInside_5(int part)
		{
			choosedPlace = part;                                          
			if (choosedPart == choosedPlace) {
				CollsPlaceSculpture (false);
                DOVirtual.DelayedCall(0.3f, delegate { EnableTruePartOfSculpture(part); });
				if (randTypeSculputre == 0) {
					objBPlacesGlobe[part].transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color32(0, 255, 44, 255);
				}
				else if (randTypeSculputre == 1) {
					objBPlacesFish[part].transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color32(0, 255, 44, 255);
				}
				else if (randTypeSculputre == 2) {
					objBPlacesHorse[part].transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color32(0, 255, 44, 255);
				}
				else if (randTypeSculputre == 3) {
					objBPlacesDragon[part].transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color32(0, 255, 44, 255);
				}
				else if (randTypeSculputre == 4) {
					objBPlacesShip[part].transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color32(0, 255, 44, 255);
				}
			}
			else if (randTypeSculputre == 0) {
				objBPlacesGlobe[part].transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color32(255, 0, 0, 255); }
			else if (randTypeSculputre == 1) {
				objBPlacesFish[part].transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color32(255, 0, 0, 255); }
			else if (randTypeSculputre == 2) {
				objBPlacesHorse[part].transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color32(255, 0, 0, 255); }
			else if (randTypeSculputre == 3) {
				objBPlacesDragon[part].transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color32(255, 0, 0, 255); }
			else if (randTypeSculputre == 4) {
				objBPlacesShip[part].transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color32(255, 0, 0, 255); }
		}
            
		/// <summary>
		/// Welds one star. Every star collider is off during the weld. The sequence is: blend set
		/// to the star index, 1 s, blend set to -5, 1 s, then sound and particles for the clip
		/// length minus 1.5 s. The whole weld takes about clip length plus 0.5 s.
		/// </summary>
		IEnumerator AnimationWelldingStars(TakePlasePartData data)
			{
			if (starPushed != null) {
				starPushed.Invoke ();
			}
			animWellding.SetFloat (data.paramAnimName, data.index);
                
			data.parts [data.index].transform.GetComponentInChildren<Animator> ().SetTrigger ("ClickStar");
			data.parts [data.index].tag = "Untagged";
            
			for (int i = 0; i < data.parts.Count; i++) {
				data.parts [i].GetComponent<Collider2D> ().enabled = false;
			}

			yield return new WaitForSeconds (1);

			animWellding.SetFloat (data.paramAnimName, -5);

			clInf = animWellding.GetCurrentAnimatorClipInfo (0);
			clip = clInf [0].clip;
			Debug.Log ("Clip name - " + clip.name);

			yield return new WaitForSeconds (1);

			if(!AudioControllerBase.IsSoundPlaying("svarka"))
			{
				AudioController.PlaySound ("svarka",StreamGroup.FX, 1f, false);
			}
			partWeld.Play ();

			yield return new WaitForSeconds (clip.length - 1.500f);

			if(AudioControllerBase.IsSoundPlaying("svarka"))
			{
				AudioController.StopSound("svarka");
			}
			partWeld.Stop ();
			// Requires the matching ActivateButtStars* coroutine to have appended flags first. The
			// index is the star's position in its list.
			intListWinStars[data.index] = 1;
			for (int i = 0; i < data.parts.Count; i++) {
				print ("choosedPart = " +  intListWinStars[i]);
			}
			// When all stars are welded, the camera zooms to orthographic size 6 and the truck
			// drives back; the crane phase then starts. Otherwise only unwelded stars become
			// tappable again, so a welded star can't be picked twice.
			if (ConditionsStars ()) {
				Camera.main.DOOrthoSize(6, 2);
				objTrWelding.transform.DOLocalMoveX (objPointBackTW.transform.localPosition.x, 2).OnComplete (delegate {
						Inst.ActivateCran();
				});
			} else {
				for (int i = 0; i < data.parts.Count; i++) {
					if (intListWinStars [i] != 1) {
						data.parts [i].GetComponent<Collider2D> ().enabled = true;
					}
				}
			}
		}



		/// <summary>
		/// Appends three 0 flags before the first wait, so they exist before any star can be
		/// tapped. It then reveals the stars one at a time, time seconds apart: with 0.2 s they
		/// appear at 0.2, 0.4 and 0.6 s.
		/// </summary>
		public 	IEnumerator ActivateButtStarsGlobe(float time)
		{
			for (int i = 0; i < 3; i++) {
				intListWinStars.Add(0);
			}
			
			yield return new WaitForSeconds (time);
			objListButtGlobeStars[0].SetActive(true);
			yield return new WaitForSeconds (time);
			objListButtGlobeStars[1].SetActive(true);
			yield return new WaitForSeconds (time);
			objListButtGlobeStars[2].SetActive(true);
		}

		/// <summary>
		/// Same as ActivateButtStarsGlobe, for the Fish star list.
		/// </summary>
		public 	IEnumerator ActivateButtStarsFish(float time)
		{
			for (int i = 0; i < 3; i++) {
				intListWinStars.Add(0);
			}
			
			yield return new WaitForSeconds (time);
			objListButtFishStars[0].SetActive(true);
			yield return new WaitForSeconds (time);
			objListButtFishStars[1].SetActive(true);
			yield return new WaitForSeconds (time);
			objListButtFishStars[2].SetActive(true);
		}

		/// <summary>
		/// Same as ActivateButtStarsGlobe, for the Horse star list.
		/// </summary>
		public 	IEnumerator ActivateButtStarsHorse(float time)
		{
			for (int i = 0; i < 3; i++) {
				intListWinStars.Add(0);
			}
			
			yield return new WaitForSeconds (time);
			objListButtHorseStars[0].SetActive(true);
			yield return new WaitForSeconds (time);
			objListButtHorseStars[1].SetActive(true);
			yield return new WaitForSeconds (time);
			objListButtHorseStars[2].SetActive(true);
		}

		/// <summary>
		/// Same as ActivateButtStarsGlobe, for the Dragon star list.
		/// </summary>
		public 	IEnumerator ActivateButtStarsDragon(float time)
		{
			for (int i = 0; i < 3; i++) {
				intListWinStars.Add(0);
			}
			
			yield return new WaitForSeconds (time);
			objListButtDragonStars[0].SetActive(true);
			yield return new WaitForSeconds (time);
			objListButtDragonStars[1].SetActive(true);
			yield return new WaitForSeconds (time);
			objListButtDragonStars[2].SetActive(true);
		}

		/// <summary>
		/// The Ship has seven stars, so seven flags are appended. With 0.2 s the last star appears
		/// after 1.4 s.
		/// </summary>
		public 	IEnumerator ActivateButtStarsShip(float time)
		{
			for (int i = 0; i < 7; i++) {
				intListWinStars.Add(0);
			}
			
			yield return new WaitForSeconds (time);
			objListButtShipStars[0].SetActive(true);
			yield return new WaitForSeconds (time);
			objListButtShipStars[1].SetActive(true);
			yield return new WaitForSeconds (time);
			objListButtShipStars[2].SetActive(true);
			yield return new WaitForSeconds (time);
			objListButtShipStars[3].SetActive(true);
			yield return new WaitForSeconds (time);
			objListButtShipStars[4].SetActive(true);
			yield return new WaitForSeconds (time);
			objListButtShipStars[5].SetActive(true);
			yield return new WaitForSeconds (time);
			objListButtShipStars[6].SetActive(true);
		}

		/// <summary>
		/// A Globe star tap starts the weld with the Globe welding blend parameter and the Globe
		/// star list. The Fish, Horse, Dragon and Ship versions below differ only in these two
		/// arguments.
		/// </summary>
		private void ButtonsGlobeStars(int numStar)
		{
			StartCoroutine ("AnimationWelldingStars", new TakePlasePartData (numStar, "GlobeWellding", objListButtGlobeStars));
		}

		/// <summary>
		/// Public no-argument entry points, one per Globe star.
		/// </summary>
		public void ButtonGlobeStar_0()
		{
			ButtonsGlobeStars (0);
		}

		public void ButtonGlobeStar_1()
		{
			ButtonsGlobeStars (1);
		}

		public void ButtonGlobeStar_2()
		{
			ButtonsGlobeStars (2);
		}

		private void ButtonsFishStars(int numStar)
		{
			StartCoroutine ("AnimationWelldingStars", new TakePlasePartData (numStar, "FishWellding", objListButtFishStars));
		}

		/// <summary>
		/// Public no-argument entry points, one per Fish star.
		/// </summary>
		public void ButtonFishStar_0()
		{
			ButtonsFishStars (0);
		}

		public void ButtonFishStar_1()
		{
			ButtonsFishStars (1);
		}

		public void ButtonFishStar_2()
		{
			ButtonsFishStars (2);
		}

		private void ButtonsHorseStars(int numStar)
		{
			StartCoroutine ("AnimationWelldingStars", new TakePlasePartData (numStar, "HorseWellding", objListButtHorseStars));
		}

		/// <summary>
		/// Public no-argument entry points, one per Horse star.
		/// </summary>
		public void ButtonHorseStar_0()
		{
			ButtonsHorseStars (0);
		}

		public void ButtonHorseStar_1()
		{
			ButtonsHorseStars (1);
		}

		public void ButtonHorseStar_2()
		{
			ButtonsHorseStars (2);
		}

		private void ButtonsDragonStars(int numStar)
		{
			StartCoroutine ("AnimationWelldingStars", new TakePlasePartData (numStar, "DragonWellding", objListButtDragonStars));
		}

		/// <summary>
		/// Public no-argument entry points, one per Dragon star.
		/// </summary>
		public void ButtonDragonStar_0()
		{
			ButtonsDragonStars (0);
		}

		public void ButtonDragonStar_1()
		{
			ButtonsDragonStars (1);
		}

		public void ButtonDragonStar_2()
		{
			ButtonsDragonStars (2);
		}

		private void ButtonsShipStars(int numStar)
		{
			StartCoroutine ("AnimationWelldingStars", new TakePlasePartData (numStar, "ShipWellding", objListButtShipStars));
		}

		/// <summary>
		/// Public no-argument entry points, one per Ship star 0..6.
		/// </summary>
		public void ButtonShipStar_0()
		{
			ButtonsShipStars (0);
		}

		public void ButtonShipStar_1()
		{
			ButtonsShipStars (1);
		}

		public void ButtonShipStar_2()
		{
			ButtonsShipStars (2);
		}

		public void ButtonShipStar_3()
		{
			ButtonsShipStars (3);
		}

		public void ButtonShipStar_4()
		{
			ButtonsShipStars (4);
		}

		public void ButtonShipStar_5()
		{
			ButtonsShipStars (5);
		}

		public void ButtonShipStar_6()
		{
			ButtonsShipStars (6);
		}

		/// <summary>
		/// Finale after the sculpture is on the podium. It stops and hides the finger hint and
		/// shows the shine. GoSalut then runs every second starting now, and GameOver schedules
		/// scoring.
		/// </summary>
		private void GoShineAndSalut()
		{
			gmFingerHint.GetComponent<LevelSculptureFinger> ().StopFingers ();
			gmFingerHint.SetActive (false);
			Shine.SetActive(true);
			AudioController.PlaySound ("Voshebstvo",StreamGroup.FX, 1f, false);
			InvokeRepeating ("GoSalut", 0, 1);
            GameOver ();
		}

		void GoSalut()
		{
			// Each firework spawns at a random x in [1, 14], y in [1, 4.8] and z 0; the float
			// Range includes both ends.
			float posX = UnityEngine.Random.Range (1f, 14f);
			float posY = UnityEngine.Random.Range (1f, 4.8f);
			Instantiate (SalutPrefab, new Vector3 (posX, posY), Quaternion.identity);   
		}

		/// <summary>
		/// Scores the level through the statistics panel 2 s after the finale starts, with the
		/// timer started in Start.
		/// </summary>
		private void GameOver()
		{
			DOVirtual.DelayedCall (2f, delegate {
				LevelStatisticsPanel.Instance.ScoringLevelInTime();
			});
		}
            
		/// <summary>
		/// A disabled button loses its collider and shows its inactive sprite; enabling it does the
		/// opposite.
		/// </summary>
		public void EnableDisableBtnLeft(bool isActive)
		{
			objBtnLeft.gameObject.GetComponent<Collider2D> ().enabled = isActive;
			sprDisactiveButLeft.enabled = !isActive;
		}

		public void EnableDisableBtnRight(bool isActive)
		{
			objBtnRight.gameObject.GetComponent<Collider2D> ().enabled = isActive;
			sprDisactiveButRight.enabled = !isActive;
		}

		/// <summary>
		/// Moves the paw 50 units left at 10 units per second (5 s), linearly, as tween id 2, until
		/// PawStop kills it. It also re-enables the right button and starts the looping crane sound
		/// unless that sound is already playing.
		/// </summary>
		public void ButtonLeft()
		{
            if (buttonsPultPushed != null) {
				buttonsPultPushed.Invoke ();
			}

			EnableDisableBtnRight (true);
			if (!AudioControllerBase.IsSoundPlaying("Zvyk krana")) {
				AudioController.PlaySound ("Zvyk krana", StreamGroup.FX, 1f, true);
			}
			pawCran.transform.DOMoveX (pawCran.transform.position.x - 50,
				Vector3.Distance (pawCran.transform.position, new Vector3 (pawCran.transform.position.x - 50, pawCran.transform.position.y)) / 10).SetEase (Ease.Linear).SetId(2);
			sprActiveButLeft.enabled = true;
		}
            
		/// <summary>
		/// Mirror of ButtonLeft: 50 units right as tween id 3, re-enabling the left button.
		/// </summary>
		public void ButtonRight()
		{
            if (buttonsPultPushed != null) {
				buttonsPultPushed.Invoke ();
			}

			EnableDisableBtnLeft (true);
			if (!AudioControllerBase.IsSoundPlaying("Zvyk krana")) {
				AudioController.PlaySound ("Zvyk krana",StreamGroup.FX, 1f, true);
			}
			Debug.Log ("!!!!!!!!!!!!!!!!!!!!!!!ButtonRight called");
			pawCran.transform.DOMoveX (pawCran.transform.position.x + 50,
				Vector3.Distance (pawCran.transform.position, new Vector3 (pawCran.transform.position.x + 50, pawCran.transform.position.y)) / 10).SetEase (Ease.Linear).SetId(3);
			sprActiveButRight.enabled = true;
		}

		/// <summary>
		/// Kills both paw tweens by id and stops the crane sound; the paw stays where it is.
		/// </summary>
		public void PawStop()
		{
			if(AudioControllerBase.IsSoundPlaying("Zvyk krana"))
			{
				AudioControllerBase.StopSound("Zvyk krana");
			}
			DOTween.Kill(2);
			DOTween.Kill(3);
		}

		/// <summary>
		/// Lifts the sculpture. The paw is aligned, the take animation plays and the silhouette is
		/// re-parented to the paw's parent. Crane and camera then move toward the podium, and
		/// checkPodium is armed.
		/// </summary>
		private IEnumerator TakeSculpture(TakeSculptureData data)
		{
			// At age 2 the silhouette collider is swapped for the podium collider, which is used
			// for the next step.
			if(Age == 2)
			{
				objListSiluets[randTypeSculputre].GetComponent<BoxCollider2D>().enabled = false;
                podium.GetComponent<BoxCollider2D>().enabled = true;
			}
			Animator anInstance = objCran.gameObject.GetComponent<Animator>();
                // Clearing checkSculpture stops the red-button check and makes ButtonCatch do
                // nothing until checkPodium is set.
                checkSculpture = false;
			while(true)
			{
				// Slides the paw's local x to posPawXAlign by 3 × Time.deltaTime per step.
				// MoveTowards lands exactly on the target, so the != 0 test ends the loop.
				// Example: at one 60 fps frame per step that is 0.05 per step, so 0.89 units takes
				// 18 steps.
				if(Vector3.Distance(pawCran.transform.localPosition, new Vector3(data.posPawXAlign, pawCran.transform.localPosition.y)) != 0)
				{
					pawCran.transform.localPosition = Vector3.MoveTowards(pawCran.transform.localPosition, new Vector3(data.posPawXAlign, pawCran.transform.localPosition.y), 3.0f * Time.deltaTime);
					yield return new WaitForSeconds(0.01f);
				}else{
					break;
				}
			}

			anInstance.SetTrigger(data.paramAnimName);

			// Re-parenting keeps the world position, so after 0.9 s the sculpture follows the paw
			// from where it stands.
			DOVirtual.DelayedCall (0.9f, delegate {
				SetParentSculpture (pawCranParent);
			});
			objAllPanelButtons.SetActive (false);
			yield return new WaitForSeconds (1);
			// The silhouette's first child shrinks to zero over 0.5 s.
			GameObject siluet = objListSiluets[randTypeSculputre].transform.transform.GetChild (0).gameObject;
			siluet.transform.DOScale (0, 0.5f);
			clInf = anInstance.GetCurrentAnimatorClipInfo (0);
			clip = clInf [0].clip;
			Debug.Log ("Clip name - " + clip.name);
			// The total wait is 1 s plus the length of the clip that is current 1 s after the
			// trigger.
			yield return new WaitForSeconds (clip.length);
			if (Age == 2) {
				Phrase ("p-106");
			} else {
				float time = Phrase ("p-108");
				DOVirtual.DelayedCall (time, delegate {
					Phrase ("p-53");
				});
			}
			// Clearing a still-pending Idle trigger keeps it from cutting short the Move state set
			// next.
			animCranCar.ResetTrigger ("Idle");
			animCranCar.SetTrigger ("Move");
			objCran.transform.DOMoveX (-5, 2)
				.OnComplete(delegate { animCranCar.SetTrigger ("Idle"); });
			// The camera pans to x 7.5 while the crane drives to x -5. Only when the pan ends is
			// checkPodium set, and at age 5 the panel shown again.
			Camera.main.transform.DOMoveX (7.5f, 2)
				.OnComplete (delegate {
					checkPodium = true;
					if (Age == 5) {
						objAllPanelButtons.SetActive (true);
					}
				});
		}

		/// <summary>
		/// Mirror of TakeSculpture for the podium. It aligns the paw and plays the stand animation.
		/// After 0.7 s the sculpture is re-parented onto the podium with the magnet sound. After 1
		/// s plus the clip length, the crane returns and the finale runs.
		/// </summary>
		private IEnumerator StandSculpture(TakeSculptureData data)
		{
			Animator anInstance = objCran.gameObject.GetComponent<Animator>();
				checkPodium = false;
			while(true)
			{
				if(Vector3.Distance(pawCran.transform.localPosition, new Vector3(data.posPawXAlign, pawCran.transform.localPosition.y)) != 0)
				{
					pawCran.transform.localPosition = Vector3.MoveTowards(pawCran.transform.localPosition, new Vector3(data.posPawXAlign, pawCran.transform.localPosition.y), 3.0f * Time.deltaTime);
					yield return new WaitForSeconds(0.01f);
				}else{
					break;
				}
			}

			anInstance.SetTrigger(data.paramAnimName);
				objAllPanelButtons.SetActive (false);
				DOVirtual.DelayedCall (0.7f, delegate {
					AudioController.PlaySound ("Sxvatil detali magnitom",StreamGroup.FX, 1f, false);
					SetParentSculpture (podium);
				});
			yield return new WaitForSeconds (1);
			clInf = anInstance.GetCurrentAnimatorClipInfo (0);
			clip = clInf [0].clip;
			Debug.Log ("Clip name - " + clip.name);
			yield return new WaitForSeconds (clip.length);
			objCran.transform.DOMoveX (objPointBackTW.transform.position.x, 2);
			GoShineAndSalut ();
		}

		/// <summary>
		/// Acts by phase: a take while checkSculpture is set, a stand while checkPodium is set, and
		/// nothing while both are clear, as during a take or stand. Each sculpture has its own
		/// crane animator trigger and paw local x to align to; for example, Fish takes at 7.5 and
		/// stands at 8.8.
		/// </summary>
		public void ButtonCatch()
		{
			if(checkSculpture)
			{
				AudioController.PlaySound("Kran",StreamGroup.FX, 1f, false);
				if (sculptureCatch != null) {
					sculptureCatch.Invoke ();
				}
				switch (randTypeSculputre) {
				case 0:
					StartCoroutine("TakeSculpture", new TakeSculptureData("GlobeTake", 6.89f));
					break;
				case 1:
					StartCoroutine("TakeSculpture", new TakeSculptureData("FishTake", 7.5f));
					break;
				case 2:
					StartCoroutine("TakeSculpture", new TakeSculptureData("HorseTake", 7.4f));
					break;
				case 3:
					StartCoroutine("TakeSculpture", new TakeSculptureData("DragonTake", 6.7f));
					break;
				case 4:
					StartCoroutine("TakeSculpture", new TakeSculptureData("ShipTake", 7.75f));
					break;
				default:
					break;
				}
			}
			else if (checkPodium)
			{
				if (sculptureStand != null) {
					sculptureStand.Invoke ();
					}
				AudioController.PlaySound("Kran", StreamGroup.FX, 1f, false);
				switch (randTypeSculputre) {
				case 0:
					StartCoroutine("StandSculpture", new TakeSculptureData("GlobeStand", 8.44f));
					break;
				case 1:
					StartCoroutine("StandSculpture", new TakeSculptureData("FishStand", 8.8f));
					break;
				case 2:
					StartCoroutine("StandSculpture", new TakeSculptureData("HorseStand", 8.8f));
					break;
				case 3:
					StartCoroutine("StandSculpture", new TakeSculptureData("DragonStand", 8.6f));
					break;
				case 4:
					StartCoroutine("StandSculpture", new TakeSculptureData("ShipStand", 8.7f));
					break;
				default:
					break;
				}
			}
        }

		/// <summary>
		/// true keeps the world position, so the sculpture doesn't jump when its parent changes.
		/// </summary>
		public void SetParentSculpture(GameObject parent)
		{
			objListSiluets [randTypeSculputre].transform.SetParent (parent.transform, true);
		}

		/// <summary>
		/// Counts flags equal to 1 in muchStars and returns true, firing allStarsWellding, only
		/// once every flag is 1. An empty list returns false. Example: 1,0,1 gives 2 of 3 and
		/// returns false.
		/// </summary>
		private bool ConditionsStars()
		{
			muchStars = 0;
			for (int i = 0; i < intListWinStars.Count; i++) {
				if (intListWinStars [i] == 1) {
					muchStars++;
					print ("CountStarts " + muchStars);
					print ("InitStars " + intListWinStars.Count);
					if (muchStars == intListWinStars.Count) {
						print ("FinishStarts");
						if (allStarsWellding != null) {
							allStarsWellding.Invoke();
						}
						return true;
					}
				}
			}
			return false;
		}
	}        
}
