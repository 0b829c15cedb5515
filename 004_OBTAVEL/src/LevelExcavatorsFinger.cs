/*
 * Shows an idle finger hint for the first excavator level. A coroutine counts seconds, and when
 * the count reaches 10 it plays a looping drag along the array path and stops counting. Each
 * GarbageMove from the truck hides a playing hint and restarts the count from zero, so the hint
 * appears only after a stretch without truck movement. Once ResetFingerHint has raised countPlay,
 * the next timeout stops the timer instead of showing a hint.
 */
using DG.Tweening;
using OBTAVEL;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using OBTAVEL_Tutorials;
using System;

public class LevelExcavatorsFinger : MonoBehaviour
{
    public Transform[] array;

    FingerTutorial finger1;
    private List<Func<float>> chainOfFuncts;

    private GameObject treeMovable;
    private Branch someTappedBranch;
    private Seedling someSeedling;
    private Stump someStump;

    private int countAction;

    private bool harvesterStartMove;
    private bool timerWork = true;
    private int timer;

    private int age;

    private int countPlay;
    private int lastCountPlay;

    private void Awake()
    {
        FingerManager.Init();
    }
    void Start()
    {
        StartCoroutine("GoTimer");
    }

    void Check()
    {
        if(finger1 != null)
        {
            if (finger1.IsPlaying)
                finger1.Hide();
        }
    }

    private void OnEnable()
    {
        SubscribeInEvents();
    }

    private void OnDisable()
    {
        UnSubscribeInEvents();
    }
    private void SubscribeInEvents()
    {
        CarbageTruckExcavatorsController.GarbageMove +=StopPlay;
    }

    private void UnSubscribeInEvents()
    {
        CarbageTruckExcavatorsController.GarbageMove -= StopPlay;
    }

    /// <summary>
    /// Rebuilds the list on every call, so entry 0 is MoveGarbage each time.
    /// </summary>
    public void AddFunctionsToChain()
    {
        chainOfFuncts = new List<Func<float>>();

        chainOfFuncts.Add(MoveGarbage);
    }

    protected void GoHint()
    {
        // Stopping the count after starting the hint keeps it from being started again every
        // second while it plays.
        chainOfFuncts[0].Invoke();     
        StopTimer();
    }

    IEnumerator GoTimer()
    {
        while (timerWork)
        {
            // The increment comes before the wait, so the count reaches 10 on the tenth pass,
            // about 9 s after the timer starts.
            timer++;
            if (timer >= 10)
            {
                print("START FINGERHINT!!!! -" + countAction);
                AddFunctionsToChain();
                if (countAction < 9)
                {
                    ResetFunctionInChainAndPlay(countAction);
                }
            }

            yield return new WaitForSeconds(1);
        }
    }

    public void StopTimer()
    {
        // Stopping by name works because GoTimer is always started with its string name; timerWork
        // set to false also ends a running loop at its next check.
        StopCoroutine("GoTimer");
        timer = 0;
        timerWork = false;
    }

    private void Go_Timer()
    {
        timerWork = true;
        StartCoroutine("GoTimer");
    }

    float MoveGarbage()
    {
        // A looping Catmull-Rom drag through the array points, shown until Check hides it; GoHint
        // ignores the returned 4.
        finger1 = new FingerTutorial(new Drag(array,2,PathType.CatmullRom,PathMode.Full3D)).SetLoops(-1);
        finger1.Play();

        return 4;
    }
    private void StopPlay()
    {
        Check();
        StopAllCoroutines();
        StopTimer();
        // StopTimer followed by Go_Timer resets the count to 0, so each truck movement delays the
        // hint by a full count again.
        Go_Timer();
    }

    public void ResetFunctionInChainAndPlay(int countAction)
    {
        if (countPlay < 1)
        {
            // Removes the first countAction entries; with countAction 0 nothing is removed and
            // GoHint runs MoveGarbage.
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

    public void ResetFingerHint()
    {
        countPlay++;
        lastCountPlay = countPlay;
        harvesterStartMove = false;
        countAction = 0;
        StopTimer();
        Go_Timer();
    }
}
