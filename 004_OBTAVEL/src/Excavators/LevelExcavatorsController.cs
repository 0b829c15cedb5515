/*
 * Runs the first excavator level. Awake reads the player's age and sets the excavator pace, gauge
 * step and truck growth step, and the truck reads the last two through static getters. Start plays
 * background audio and the opening voice line, then, once that line's length has passed, starts a
 * repeating schedule in which a random excavator takes a load. Each excavator drop spawns a
 * falling-ground prefab under parent. The truck's GarbageFull stops all schedules and, after the
 * closing line plus 2 s, loads the second part.
 */
using DG.Tweening;
using OBTAVEL;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Excavators
{    
    public class LevelExcavatorsController : MonoBehaviour
    {
        public Transform parent;

        public GameObject groundFallPrefab;

        public List<GameObject> excavators;

        private GameObject currentGround;

        public Transform[] posGenerate;

        private int memoryExcavator;
        private int randExcavator;

        /// <summary>
        /// Static so the getters work without an instance; ages other than 2 and 5 leave the static
        /// values unchanged.
        /// </summary>
        private static int age;
        /// <summary>
        /// Seconds between excavator takes: 7 for age 2, 2 for age 5.
        /// </summary>
        private float speedExcavatorsWork;
        private static float indicatorFillValue;
        private static float scaleIndicator;

        public GameObject gmFingerHint;

        private bool gameOver;
        private bool fingerHint;

        private void Awake()
        {
            age = BufferManager.GetVar<int>(BufferManagerData.Vars.Age);
            if (age == 2)
            {
                fingerHint = true;
                speedExcavatorsWork = 7;
                indicatorFillValue = 0.2f;
                scaleIndicator = 1;
            }
            if (age == 5)
            {
                speedExcavatorsWork = 2;
                indicatorFillValue = 0.2f;
                scaleIndicator = 1;
            }
        }
        /// <summary>
        /// Loops forever: waits the given delay, then waits for the value PlaySound returns before
        /// stopping the clip, so the silence between repeats equals the delay.
        /// </summary>
        IEnumerator PlayBirdSoundWithDelay(float duration)
        {
            while (true)
            {
                yield return new WaitForSeconds(duration);
                yield return new WaitForSeconds(AudioController.PlaySound("Ptizu", StreamGroup.FX, 1, false));
                OBTAVEL.Audio.AudioControllerBase.StopSound("Ptizu");
            }
        }
        void Start()
        {
            OBTAVEL.Audio.AudioControllerBase.Release();
            OBTAVEL.Audio.AudioControllerBase.PlayMusic("BGExcavators");
            // The returned clip length, or 0, delays the start of excavator work.
            var timePhrase = Phrase("p-110");

            AudioController.PlaySound("Byldozer", StreamGroup.FX, 1, true);

            StartCoroutine(PlayBirdSoundWithDelay(3f));

            // Calls Dyatel by name every 15 s after a 5 s delay; the CancelInvoke in
            // StopExcavatorsWork ends it too.
            InvokeRepeating("Dyatel", 5, 15);
            DOVirtual.DelayedCall(timePhrase, () =>{
                InvokeRepeating("ExcavatorsWork", 0, speedExcavatorsWork);

                if (fingerHint)
                {
                    gmFingerHint.SetActive(true);
                }
            });
        }

        private void Dyatel()
        {
            AudioController.PlaySound("datel", StreamGroup.FX, 1, false);
        }

        /// <summary>
        /// Releases the voice group, plays the localized clip and returns its length in seconds;
        /// returns 0 when there is no clip or the same phrase is already playing, so callers that
        /// delay on the result go on at once.
        /// </summary>
        public float Phrase(string phrase)
        {
            var sound = LocalizationManager.GetSound(phrase);
            if (sound != null)
            {
                if (!OBTAVEL.Audio.AudioControllerBase.IsSoundPlaying(phrase))
                {
                    AudioController.GetGroup(StreamGroup.VOICE).Release();
                    var value = sound.length;
                    AudioController.PlaySound(phrase, StreamGroup.VOICE, 1, false);
                    return value;
                }
                else
                    return 0;
            }
            else
                return 0;
        }

        public static float GetFilledValue()
        {
            return indicatorFillValue;
        }

        public static float GetScaleIndicator()
        {
            return scaleIndicator;
        }

        private void OnEnable()
        {
            CarbageTruckExcavatorsController.GarbageFull += On_GarbageFull;
            ExcavatorController.drop += On_Excavator_drop;

        }    

        private void OnDisable()
        {
            CarbageTruckExcavatorsController.GarbageFull -= On_GarbageFull;
            ExcavatorController.drop -= On_Excavator_drop;

        }
        private void On_Excavator_drop(Transform position)
        {
            GenerateGroundFall(position);
        }

        private void On_GarbageFull()
        {
            // The flag makes the finish run once even though GarbageFull can fire again.
            if (!gameOver)
            {
                gameOver = true;
                StopExcavatorsWork();
                FinishLevel();
            }
        }

        private void GenerateGroundFall(Transform position)
        {
            currentGround = Instantiate(groundFallPrefab,position.position, Quaternion.identity);
            currentGround.transform.SetParent(parent, true); 
        }

        private void ExcavatorsWork()
        {
            // Integer Random.Range excludes 3, giving 0, 1 or 2, and the loop redraws until the
            // result differs from the last pick, so the same excavator never works twice in a row;
            // memoryExcavator starts at 0, so the first pick is 1 or 2.
            do
            {
                randExcavator = Random.Range(0, 3);
            }
            while ((randExcavator == memoryExcavator));
            memoryExcavator = randExcavator;
            excavators[randExcavator].gameObject.GetComponent<ExcavatorController>().Take();
        }

        private void StopExcavatorsWork()
        {
            // Cancels every pending Invoke on this component, ExcavatorsWork and Dyatel alike.
            CancelInvoke();
        }

        private void FinishLevel()
        {
            var timePhrase = Phrase("p-112");

            gmFingerHint.GetComponent<LevelExcavatorsFinger>().StopFingers();
            gmFingerHint.SetActive(false);

            // Waits for the closing line plus 2 s; a 3 s clip loads the next scene after 5 s.
            DOVirtual.DelayedCall(timePhrase + 2, () => SceneLoader.SwitchToScene(Scenes.Level_ExcavatorsPartTwo));
        }
    }
}
