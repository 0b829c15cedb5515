/*
 * Runs the porters level as a scene singleton. It reads the age, sets how many boxes must be moved
 * and builds that many icons. Dogs report here as they reach their poses; when every pose is
 * filled, it starts the 60 second bar and raises allDogsInPos. Each tap on Martin or a porter
 * calls RotateDog, which passes the box along dogsList. After the last dog the line turns back, a
 * box is counted and boxInGarage starts the next pass. The level ends when all boxes are counted
 * or the bar fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using OBTAVEL;
using OBTAVEL.Audio;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Porter
{
    public class LevelPortersController : MonoBehaviour
    {
        private AudioSource source;
        private static LevelPortersController instance;
        public GameObject salutPrefab;
        public GameObject boxPrefab;
        public Transform boxesParent;
        public GameObject gmAudioHint;
        public GameObject gmFingerHint;
        public GameObject[] DogPoses;
        public Image Time;
        public SpriteRenderer BoxesPanel;
        public ParticleSystem Smoke;
        public Transform martinPos;
        public static event Callback allDogsInPos;
        [HideInInspector] public bool levelFinish;
        [HideInInspector] public int age;
        [HideInInspector] public int countStandedDogs;
        
        private Transform posDogWithBox;
        private List<GameObject> dogsList;
        private List<GameObject> boxList;
        private int boxCount;
        private int maxBoxCount;
        private int maxTime;
        private int MartinLayer = -5;
        private int radMemory;

        private bool breakUp;
        private bool autoplay;
        private bool audioHint;
        private bool fingerHint;
        
        
        public static LevelPortersController Instance { get => instance; }
        
        public static event Callback boxInGarage;
        public static event Callback levelFinished;
        
        /// <summary>
        /// The first instance becomes Instance and creates three empty slots that AddDogInList
        /// fills by pose index; any later copy is destroyed at once.
        /// </summary>
        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
                dogsList = new List<GameObject>() { null, null, null };
                boxList = new List<GameObject>();
                age = BufferManager.GetVar<int>(OBTAVEL.BufferManagerData.Vars.Age);
                AgeSettings(age);
            }
            else
            {
                DestroyImmediate(gameObject);
            }
        }

        private void Start()
        {
            AnalyticsManager.LogEvent(AnalyticsEvents.LEVEL_OPEN, "Level_name");
            AudioControllerBase.Release();
            AudioControllerBase.PlayMusic("BGExcavators");
            // The bird loop and the woodpecker repeat (first at 5 s, then every 15 s) run beside
            // the music. CancelInvoke in OnTapOnDog stops only the repeat, because it does not
            // touch coroutines.
            StartCoroutine(PlayBirdSoundWithDelay(10.0f));
            InvokeRepeating("Dyatel", 5.0f, 15.0f);
            // The box hint starts at Martin until RotateDog moves it along the line.
            posDogWithBox = martinPos;
            SetBoxes();
            audioHint = false;
        }

        private void Dyatel()
        {
            AudioController.PlaySound("datel", StreamGroup.FX);
        }

        /// <summary>
        /// Waits the delay, then waits as long as PlaySound reports for the bird sound before
        /// stopping it, and loops for as long as the object lives.
        /// </summary>
        private IEnumerator PlayBirdSoundWithDelay(float duration)
        {
            while (true)
            {
                yield return new WaitForSeconds(duration);
                yield return new WaitForSeconds(AudioController.PlaySound("Ptizu", StreamGroup.FX));
                AudioControllerBase.StopSound("Ptizu");
            }
        }

        private void OnEnable()
        {
            Martin.goAllInPos += OnMartinCall_goAllInPos;
            Martin.tapOn += OnTapOnDog;
            DogPorter.tapOn += OnTapOnDog;
        }

        private void OnDisable()
        {
            Martin.goAllInPos -= OnMartinCall_goAllInPos;
            Martin.tapOn -= OnTapOnDog;
            DogPorter.tapOn -= OnTapOnDog;
        }

        private void OnTapOnDog()
        {
            CancelInvoke();
        }
        private void OnMartinCall_goAllInPos()
        {
            ActivatePoses();
            if (fingerHint == true)
            {
                gmFingerHint.SetActive(true);
            }
        }

        public int GetAge()
        {
            return age;
        }

        public void SetAge(int _age)
        {
            age = _age;
        }

        public Transform GetPosDogWithBox()
        {
            return posDogWithBox;
        }

        private void SetBoxes()
        {
            for (int i = 0; i < maxBoxCount; i++)
            {
                GameObject box = Instantiate(boxPrefab, boxesParent);
                box.transform.localScale = Vector3.one;
                boxList.Add(box);
            }
        }

        /// <summary>
        /// Age 2 gets the finger hint and 6 boxes; any other age gets 8; both get 60 seconds. This
        /// runs in Awake, so maxBoxCount is set before Start uses it in SetBoxes.
        /// </summary>
        private void AgeSettings(int age)
        {
            if (age == 2)
            {
                fingerHint = true;
                maxBoxCount = 6;
                maxTime = 60;
            }
            else
            {
                maxBoxCount = 8;
                maxTime = 60;
            }
        }

        /// <summary>
        /// Completes only when the count equals DogPoses.Length, for example with the third dog on
        /// three poses. Slot 0 speaks p-81; after its length the statistics timer, the bar and p-82
        /// start, and allDogsInPos lets Martin take the first box.
        /// </summary>
        public void IncrementCountStandedDogs()
        {
            countStandedDogs++;
            
            if (countStandedDogs == DogPoses.Length)
            {
                ChangeAllDogsLayers();
                float time = Phrase("p-81");
                TalkDog(time);
                
                DOVirtual.DelayedCall(time, () =>
                {
                    LevelStatisticsPanel.Instance.StartTimer();
                    PlayTime(0);
                    Phrase("p-82");
                    
                    if (audioHint == true)
                    {
                        gmAudioHint.SetActive(true);
                    }
                    
                    allDogsInPos?.Invoke();
                });
            }
        }

        public void AddDogInList(GameObject dog, int indexToAdd)
        {
            dogsList[indexToAdd] = dog;
        }

        /// <summary>
        /// Returns the clip length in seconds so callers can wait for the speech. Returns 0 when
        /// the localized clip is missing or this phrase is already playing. Releasing the VOICE
        /// group first cuts off any other phrase.
        /// </summary>
        public float Phrase(string phrase)
        {
            var clip = LocalizationManager.GetSound(phrase);
            
            if (clip != null)
            {
                if (AudioControllerBase.IsSoundPlaying(phrase) == false)
                {
                    AudioController.GetGroup(StreamGroup.VOICE).Release();
                    float duration = clip.length;
                    AudioController.PlaySound(phrase, StreamGroup.VOICE);

                    return duration;
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns the first pose in DogPoses order that has no child, or null when every pose is
        /// taken.
        /// </summary>
        public GameObject GetFreePos()
        {
            foreach (var dogPos in DogPoses)
            {
                if (dogPos.transform.childCount == 0)
                    return dogPos;
            }

            return null;
        }

        /// <summary>
        /// Fills the bar from currentValue to 1 over the remaining share of maxTime: 0 gives 60 s
        /// and 0.25 gives 45 s. Reaching 1 ends the level by time.
        /// </summary>
        private void PlayTime(float currentValue)
        {
            Time.fillAmount = currentValue;
            float remainingSeconds = maxTime - (currentValue) * maxTime;
            
            if (Time.fillAmount < 1)
            {
                Time.DOFillAmount(1, remainingSeconds).SetEase(Ease.Linear).OnComplete(() =>
                {
                    FinishTime();
                });
            }
        }

        private void StopTime()
        {
            Time.DOKill();
        }

        /// <summary>
        /// Time ran out: scores the boxes counted so far against the target. levelFinish keeps this
        /// and FinishLevel from both running.
        /// </summary>
        private void FinishTime()
        {
            if (levelFinish == false)
            {
                gmFingerHint.GetComponent<LevelPortersFinger>().StopFingers();
                gmFingerHint.SetActive(false);
                StopTime();
                LevelStatisticsPanel.Instance.ScoringLevelInResult(boxCount, maxBoxCount);
                gmFingerHint.SetActive(false);
                levelFinish = true;
            }
        }

        /// <summary>
        /// boxCount is 1-based, so the first counted box turns icon 0 opaque white and spawns a
        /// salute there.
        /// </summary>
        private void CountingBoxes()
        {
            boxCount++;
            boxList[boxCount - 1].gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            Instantiate(salutPrefab, boxList[boxCount - 1].gameObject.transform.position, Quaternion.identity);
            
            if (boxCount == maxBoxCount && levelFinish == false)
            {
                FinishLevel();
            }
        }

        /// <summary>
        /// All boxes were moved before the bar filled: raises levelFinished, stops the hints and
        /// the bar, and scores by time.
        /// </summary>
        private void FinishLevel()
        {
            levelFinished?.Invoke();
            
            gmFingerHint.GetComponent<LevelPortersFinger>().StopFingers();
            gmFingerHint.SetActive(false);
            StopTime();
            LevelStatisticsPanel.Instance.ScoringLevelInTime();
            levelFinish = true;
        }

        /// <summary>
        /// MartinLayer rises before each use, so with Martin at -5 the dogs get -4, -3 and -2 in
        /// slot order.
        /// </summary>
        private void ChangeAllDogsLayers()
        {
            for (int i = 0; i < dogsList.Count; i++)
            {
                dogsList[i].gameObject.GetComponent<DogPorter>().ChangeLayer(MartinLayer += 1);
            }
        }

        private void ActivatePoses()
        {
            foreach (var pose in DogPoses)
            {
                pose.gameObject.GetComponent<DogsPoses>().ActivateSprite();
            }
        }

        /// <summary>
        /// Turns the dogs back from the last slot to the first, 0.2 s apart, then counts the box
        /// and raises boxInGarage, which makes Martin take the next one.
        /// </summary>
        private IEnumerator RotateDogsOneByOne()
        {
            for (int i = dogsList.Count - 1; i >= 0; i--)
            {
                dogsList[i].gameObject.GetComponent<DogPorter>().Rotate();
                yield return new WaitForSeconds(0.2f);
            }
            
            CountingBoxes();
            boxInGarage?.Invoke();
        }

        /// <summary>
        /// Picks 0 to 3 but never repeats the previous pick, and only 2 breaks the box. With
        /// radMemory at 0, the first pick is 1, 2 or 3, giving one chance in three. Right after a
        /// break 2 is excluded, so two boxes never break in a row.
        /// </summary>
        private void BreakUpBox()
        {
            int rad;
            do
            {
                rad = Random.Range(0, 4);
            } while (rad == radMemory);
            
            radMemory = rad;
            
            if (rad == 2)
            {
                breakUp = true;
            }
            
        }

        /// <summary>
        /// A tap on Martin hands the box to slot 0. A tap on a dog hands it to the next slot (slot
        /// 1 to slot 2), and the hint follows. A tap on the last dog sends the hint back to Martin
        /// and turns the line after 0.6 s; if a break was chosen, the break animation and smoke
        /// play first, with 2.3 s more delay.
        /// </summary>
        public void RotateDog(GameObject thisDog)
        {
            if (thisDog.gameObject.name.StartsWith("Martin"))
            {
                dogsList[0].gameObject.GetComponent<DogPorter>().RotateToTakeBoxPos(0.1f);
                posDogWithBox = dogsList[0].transform;
            }
            else if (thisDog.gameObject.name.StartsWith("Dog"))
            {
                // A dog not found in the list leaves this at 0, so slot 0 is rotated.
                int dogBesideIndex = 0;
                for (int i = 0; i < dogsList.Count; i++)
                {
                    if (thisDog == dogsList[i])
                    {
                        dogBesideIndex = i + 1;
                     }
                }

                if (dogBesideIndex < dogsList.Count)
                {
                    dogsList[dogBesideIndex].gameObject.GetComponent<DogPorter>().RotateToTakeBoxPos(0.09f);
                    posDogWithBox = dogsList[dogBesideIndex].transform;
                }
                else if (dogBesideIndex >= dogsList.Count)
                {
                    posDogWithBox = martinPos;
                    BreakUpBox();

                    if (breakUp == false)
                    {
                        DOVirtual.DelayedCall(0.6f, () => { StartCoroutine("RotateDogsOneByOne"); });
                    }
                    else
                    {
                        breakUp = false;
                        DOVirtual.DelayedCall(0.6f, () =>
                        {
                            dogsList[dogBesideIndex - 1].gameObject.GetComponent<DogPorter>().BrokeUpBox();
                            Smoke.Play();
                            DOVirtual.DelayedCall(2.3f, () => { StartCoroutine("RotateDogsOneByOne"); });
                        });
                    }
                }
            }
        }
        
        /// <summary>
        /// The speaker is always the dog in slot 0.
        /// </summary>
        public void TalkDog(float delay)
        {
            dogsList[0].gameObject.GetComponent<DogPorter>().Talk(delay);
        }
    }
}
