/*
 * Shows looping tap-finger tutorials over tagged scene objects when the player is idle. A
 * one-second coroutine counts up. At 10, it rebuilds the four-step chain, drops the first
 * countAction steps and runs the first remaining one, which finds a tagged object and plays a
 * FingerTutorial there. GoHint then stops counting, so nothing more happens until an SC_MainScript
 * event hides the fingers through Check and restarts the count. StopPlay also advances
 * countAction.
 */
using Sculpture;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using OBTAVEL_Tutorials;

public class LevelSculptureFinger : MonoBehaviour {

    FingerTutorial finger1; //Те, которые должны появляться независмо от возраста и уровня сложности
    FingerTutorial finger2;
    FingerTutorial finger3;
    FingerTutorial finger4;
    FingerTutorial finger5;
    FingerTutorial finger6;

    /// <summary>
    /// Rebuilt before every hint, so removal only trims a fresh copy.
    /// </summary>
    List<Func<float>> chainOfFuncts;  

    Transform position;

    GameObject treeMovable;

    Branch someTappedBranch;

    Seedling someSeedling;
    Stump someStump;

    /// <summary>
    /// Number of leading steps to skip, raised by StopPlay and zeroed by ResetFingerHint.
    /// </summary>
    int countAction;

    bool harvesterStartMove;

    int timer;

    int age;

    /// <summary>
    /// Raised by ResetFingerHint. At 5 or more, hints stop for good.
    /// </summary>
    int countPlay;

    int lastCountPlay;

    private bool timerWork = true; //Разрешение на работу таймера

    void Awake()
    {
        // Runs in Awake so that it happens before any FingerTutorial is created by a hint.
        FingerManager.Init();
    }

    void Start ()
    {
        AddFunctionsToChain();

        StartCoroutine("GoTimer");
    }

    /// <summary>
    /// Hides each of finger1 to finger4 that is still playing. A finger that was never created is
    /// null and is skipped.
    /// </summary>
    private void Check()
    {
        if (finger1 != null)
        {
            if (finger1.IsPlaying)
            {
                finger1.Hide();
            }
        }

        if (finger2 != null)
        {
            if (finger2.IsPlaying)
            {
                finger2.Hide();
            }
        }

        if (finger3 != null)
        {
            if (finger3.IsPlaying)
            {
                finger3.Hide();
            }
        }

        if (finger4 != null)
        {
            if (finger4.IsPlaying)
            {
                finger4.Hide();
            }
        }
    }

    void OnEnable()
    {
        SubscribeInEvents();
    }

    void OnDisable()
    {
        UnSubscribeInEvents();
    }

    /// <summary>
    /// Taking a part or pushing a star only restarts the count. Completing parts, stars or the
    /// catch also advances the chain.
    /// </summary>
    private void SubscribeInEvents()
    {
        SC_MainScript.partTaken += StopPlayExt;
        SC_MainScript.allPartsStanded += StopPlay;
        SC_MainScript.starPushed += StopPlayExt;
        SC_MainScript.allStarsWellding += StopPlay;
        SC_MainScript.sculptureCatch += StopPlay;
    }

    private void UnSubscribeInEvents()
    {
        SC_MainScript.partTaken -= StopPlayExt;
        SC_MainScript.allPartsStanded -= StopPlay;
        SC_MainScript.starPushed -= StopPlayExt;
        SC_MainScript.allStarsWellding -= StopPlay;
        SC_MainScript.sculptureCatch -= StopPlay;
    }

    public void AddFunctionsToChain()
    {
        chainOfFuncts = new List<Func<float>>();

        chainOfFuncts.Add(TapOnPartInGround);
        chainOfFuncts.Add(TapOnStar);
        chainOfFuncts.Add(TapOnSculpture);
        chainOfFuncts.Add(TapOnPedestal);
    }

    /// <summary>
    /// Unlike a restart, this leaves the count stopped, so the finger stays up until an event or
    /// ResetFingerHint.
    /// </summary>
    protected void GoHint()
    {
        chainOfFuncts[0]();

        StopTimer();
    }

    /// <summary>
    /// The count is checked before each one-second wait, so 10 is reached after 9 waits.
    /// </summary>
    private IEnumerator GoTimer()
    {
        while (timerWork == true)
        {
            timer++;
            if (timer >= 10)
            {
                print("START FINGERHINT!!!! -" + countAction);

                AddFunctionsToChain();

                // The chain has four entries; a count past its end keeps the last step.
                if (countAction < 9)
                {
                    // For example, countAction 6 gives Min(6, 3) = 3 and plays TapOnPedestal. From
                    // 9 up, nothing plays and the count keeps running.
                    ResetFunctionInChainAndPlay(Mathf.Min(countAction, chainOfFuncts.Count - 1));
                }
            }

            yield return new WaitForSeconds(1f);
        }
    }

    public void StopTimer()
    {
        StopCoroutine("GoTimer");

        timer = 0;

        timerWork = false;
    }

    void Go_Timer()
    {
        timerWork = true;

        StartCoroutine("GoTimer");
    }

    private float TapOnPartInGround()
    {
        // FindGameObjectWithTag returns null when nothing has the tag; then no finger is shown.
        position = GameObject.FindGameObjectWithTag("Pump")?.transform;

        if(position != null)
        {
            // SetLoops(-1) repeats the tap until Check hides it.
            finger1 = new FingerTutorial(new Tap(position.position, false).SetLoops(-1));
            finger1.Play();
        }

        return 4f;
    }

    private float TapOnStar()
    {
        position = GameObject.FindGameObjectWithTag("Stump")?.transform;

        if (position != null)
        {
            finger2 = new FingerTutorial(new Tap(position.position, false).SetLoops(-1));
            finger2.Play();
        }

        return 4f;
    }

    private float TapOnSculpture()
    {
        position = GameObject.FindGameObjectWithTag("Branch")?.transform;

        if (position != null)
        {
            finger3 = new FingerTutorial(new Tap(position.position, false).SetLoops(-1));
            finger3.Play();
        }

        return 4f;
    }

    private float TapOnPedestal()
    {
        position = GameObject.FindGameObjectWithTag("Ground")?.gameObject.transform;

        if (position != null)
        {
            finger4 = new FingerTutorial(new Tap(position.position, false).SetLoops(-1));
            finger4.Play();
        }

        return 3f;
    }

    /// <summary>
    /// Advances one step, hides fingers and restarts the count.
    /// </summary>
    private void StopPlay()
    {
        countAction++;

        Check();

        StopAllCoroutines();

        StopTimer();
        Go_Timer();
    }

    /// <summary>
    /// Hides fingers and restarts the count without advancing.
    /// </summary>
    private void StopPlayExt()
    {
        Check();

        StopAllCoroutines();

        StopTimer();
        Go_Timer();
    }

    /// <summary>
    /// Once countPlay reaches 5, the else branch stops counting entirely.
    /// </summary>
    public void ResetFunctionInChainAndPlay(int countAction) //Вызывается из разных мест - поэтому и передаём
    {
        if (countPlay < 5) //На всякий случай! Вдруг чтото пойдет не так!
        {
            chainOfFuncts.RemoveRange(0, countAction);

            GoHint();
        }
        else
        {
            StopAllCoroutines();

            StopTimer();
        }
    }

    public void StopFingers()
    {
        Check();
    }

    /// <summary>
    /// Counts a replay, returns the chain to its first step and restarts the count.
    /// </summary>
    public void ResetFingerHint()
    {
        countPlay++;

        lastCountPlay = countPlay;

        harvesterStartMove = false;

        countAction = 0; //На будущее - нечего вспоминать, обнуляем цепочку

        StopTimer();
        Go_Timer();
    }
}
