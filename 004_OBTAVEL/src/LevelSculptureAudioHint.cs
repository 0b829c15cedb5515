/*
 * Plays spoken hints in the sculpture level when the player is idle. A one-second coroutine counts
 * up. At 30, it rebuilds the age-specific hint chain, drops the first countAction entries and
 * plays the first remaining one through SC_MainScript.Phrase, then restarts the count.
 * SC_MainScript events restart the count and move countAction forward or back, so the next hint
 * skips steps already done. Which events are wired depends on the age read in OnEnable.
 */
using Sculpture;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelSculptureAudioHint : MonoBehaviour {

    public SC_MainScript mainScript;

    /// <summary>
    /// Rebuilt before every hint, so RemoveRange only trims a fresh copy.
    /// </summary>
    List<Func<float>> chainOfFuncts;

    /// <summary>
    /// Number of leading chain entries to skip. Events raise it by 1 or 2, or lower it by 1.
    /// </summary>
    int countAction;
    /// <summary>
    /// Counts coroutine ticks since the last restart.
    /// </summary>
    int timer;

    int age;

    /// <summary>
    /// Raised by ResetAudioHint. Once it reaches 5, ResetFunctionInChainAndPlay plays nothing.
    /// </summary>
    int countPlay;

    private bool timerWork = true;

    void Start ()
    {
        // Start tests for age 2, while OnEnable reads age from BufferManager and tests for 5. Both
        // then choose between the two sets.
        age = SC_MainScript.Inst.GetAge();

        if (age == 2)
        {
            AddFunctionsToChainFor2Plus();
        }
        else
        {
            AddFunctionsToChainFor5Plus();
        }

        // Started by name so that StopCoroutine("GoTimer") in StopTimer can stop it.
        StartCoroutine("GoTimer");
    }

    void OnEnable()
    {
        // Start runs after the first OnEnable, so the age is read here before the events of
        // that age are subscribed; OnDisable then takes off the same set.
        age = OBTAVEL.BufferManager.GetVar<int>(OBTAVEL.BufferManagerData.Vars.Age);
        if (age == 5)
        {
            SubscribeInEventsFor5Plus();
        }
        else
        {
            SubscribeInEventsFor2Plus();
        }
    }

    void OnDisable()
    {
        if (age == 5)
        {
            UnSubscribeInEventsFor5Plus();
        }
        else
        {
            UnSubscribeInEventsFor2Plus();
        }
    }

    /// <summary>
    /// Events wired for age 5. Part taken and all parts or stars done advance countAction, a part
    /// standing steps it back, and the final stand ends hints.
    /// </summary>
    private void SubscribeInEventsFor5Plus()
    {
        SC_MainScript.buttonsPultPushed += StopPlayTapOnStars;
        SC_MainScript.partStand += StopPlayTapOnSculptyre;
        SC_MainScript.partTaken += StopPlay;
        SC_MainScript.starPushed += StopPlayTapOnStars;
        SC_MainScript.allPartsStanded += StopPlayAllPartsStanded;
        SC_MainScript.allStarsWellding += StopPlayAllStarsWellding;
        SC_MainScript.sculptureCatch += StopPlayAllStarsWellding;
        SC_MainScript.sculptureStand += FinishStop;
    }

    /// <summary>
    /// Events wired for other ages. Every event except starPushed and partTaken advances
    /// countAction by one.
    /// </summary>
    private void SubscribeInEventsFor2Plus()
    {
        SC_MainScript.partTaken += StopPlayTapOnStars;
        SC_MainScript.allPartsStanded += StopPlayAllStarsWellding;
        SC_MainScript.starPushed += StopPlayTapOnStars;
        SC_MainScript.allStarsWellding += StopPlayAllStarsWellding;
        SC_MainScript.sculptureCatch += StopPlay;
        SC_MainScript.sculptureStand += FinishStop;
    }

    /// <summary>
    /// Must detach exactly the handlers SubscribeInEventsFor5Plus attached, since static events
    /// keep references after disable.
    /// </summary>
    private void UnSubscribeInEventsFor5Plus()
    {
        SC_MainScript.buttonsPultPushed -= StopPlayTapOnStars;
        SC_MainScript.partStand -= StopPlayTapOnSculptyre;
        SC_MainScript.partTaken -= StopPlay;
        SC_MainScript.starPushed -= StopPlayTapOnStars;
        SC_MainScript.allPartsStanded -= StopPlayAllPartsStanded;
        SC_MainScript.allStarsWellding -= StopPlayAllStarsWellding;
        SC_MainScript.sculptureCatch -= StopPlayAllStarsWellding;
        SC_MainScript.sculptureStand -= FinishStop;
    }

    private void UnSubscribeInEventsFor2Plus()
    {
        SC_MainScript.partTaken -= StopPlayTapOnStars;
        SC_MainScript.allPartsStanded -= StopPlayAllStarsWellding;
        SC_MainScript.starPushed -= StopPlayTapOnStars;
        SC_MainScript.allStarsWellding -= StopPlayAllStarsWellding;
        SC_MainScript.sculptureCatch -= StopPlay;
        SC_MainScript.sculptureStand -= FinishStop;
    }

    /// <summary>
    /// The count is checked before each one-second wait, so 30 is reached after 29 waits.
    /// </summary>
    private IEnumerator GoTimer()
    {
        while (timerWork == true)
        {
            timer++;

            if (timer >= 30)
            {
                print("START AUDIOHINT!!!! -" + countAction);
                if (age == 2)
                {
                    AddFunctionsToChainFor2Plus();
                }
                else
                {
                    AddFunctionsToChainFor5Plus();
                }
                // countAction must stay between 0 and the chain length minus one. With the
                // five-entry chain for age 5, a countAction of 2 plays TapOnStars; a negative
                // value or one past the end makes RemoveRange or the index throw.
                ResetFunctionInChainAndPlay(countAction);
            }

            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Resets the count and clears timerWork. Go_Timer sets it again and restarts the coroutine.
    /// </summary>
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

    public void AddFunctionsToChainFor2Plus()
    {
        chainOfFuncts = new List<Func<float>>();

        chainOfFuncts.Add(TapOnDetail);
        chainOfFuncts.Add(TapOnStars);
        chainOfFuncts.Add(TapOnSculpture);
        chainOfFuncts.Add(TapOnPostament);
    }

    public void AddFunctionsToChainFor5Plus()
    {
        chainOfFuncts = new List<Func<float>>();

        chainOfFuncts.Add(TapOnPartOfSculpture);
        chainOfFuncts.Add(TapOnPlase);
        chainOfFuncts.Add(TapOnStars);
        chainOfFuncts.Add(TapOnPultButtons);
        chainOfFuncts.Add(TapOnRedButton);
    }

    /// <summary>
    /// Plays the first remaining hint and restarts the count, so the next hint follows another 30
    /// ticks later.
    /// </summary>
    protected void GoHint()
    {
        chainOfFuncts[0]();

        StopTimer();
        Go_Timer();
    }

    private float TapOnPartOfSculpture()
    {
        SC_MainScript.Inst.Phrase("p-100");
        return 4f;
    }

    private float TapOnDetail()
    {
        SC_MainScript.Inst.Phrase("p-99");
        return 4f;
    }

    private float TapOnPlase()
    {
        SC_MainScript.Inst.Phrase("p-101");
        return 4f;
    }

    private float TapOnStars()
    {
        SC_MainScript.Inst.Phrase("p-103");

        return 10f;
    }

    private float TapOnSculpture()
    {
        SC_MainScript.Inst.Phrase("p-105");
        return 3f;
    }

    private float TapOnPostament()
    {
        SC_MainScript.Inst.Phrase("p-106");
        return 3f;
    }

    private float TapOnPultButtons()
    {
        SC_MainScript.Inst.Phrase("p-53");
        return 3f;
    }

    private float TapOnRedButton()
    {
        SC_MainScript.Inst.Phrase("p-55");
        return 3f;
    }

    /// <summary>
    /// StopAllCoroutines also ends GoTimer, and the pair below starts it again from zero.
    /// </summary>
    private void StopPlay()
    {
        countAction++;

        StopAllCoroutines();

        StopTimer();
        Go_Timer();
    }

    /// <summary>
    /// Steps back one hint.
    /// </summary>
    private void StopPlayTapOnSculptyre()
    {
        countAction--;
        StopAllCoroutines();

        StopTimer();
        Go_Timer();
    }

    private void StopPlayTapOnStars()
    {
        StopAllCoroutines();

        StopTimer();
        Go_Timer();
    }

    /// <summary>
    /// Skips two hints ahead.
    /// </summary>
    private void StopPlayAllPartsStanded()
    {
        countAction += 2;

        StopAllCoroutines();

        StopTimer();
        Go_Timer();
    }

    private void StopPlayAllStarsWellding()
    {
        countAction++;

        StopAllCoroutines();

        StopTimer();
        Go_Timer();
    }

    /// <summary>
    /// Ends counting without restarting it, so no hint plays until ResetAudioHint.
    /// </summary>
    private void FinishStop()
    {
        StopAllCoroutines();

        StopTimer();
    }

    public void ResetFunctionInChainAndPlay(int countAction)
    {
        if (countPlay < 5) //На всякий случай! Вдруг чтото пойдет не так!
        {
            chainOfFuncts.RemoveRange(0, countAction);

            GoHint();
        }
    }

    /// <summary>
    /// Counts a replay, starts the chain again from its first hint and restarts the count.
    /// </summary>
    public void ResetAudioHint()
    {
        countPlay++;

        countAction = 0;

        StopTimer();
        Go_Timer();
    }
}
