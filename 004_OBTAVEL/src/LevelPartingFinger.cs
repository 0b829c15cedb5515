/*
 * Shows a looping drag hint for whichever ship part is currently tagged "Ground" once the player
 * has been idle for about ten seconds. A coroutine counts seconds, and at ten it rebuilds a
 * one-entry list of hint functions and runs its first entry, which plays the matching finger and
 * stops the countdown. The Parting.startGringer event hides any playing finger and restarts the
 * count from zero. ResetFingerHint also restarts the count and counts the plays, and after five
 * such resets hints are no longer shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class LevelPartingFinger : MonoBehaviour
{
    public Transform[] arrayOctagon;
    public Transform[] arrayHexagon;
    public Transform[] arrayTriangle;
    public Transform[] arraySquare;
    public Transform[] arrayRectangle;

    private OBTAVEL_Tutorials.FingerTutorial finger2;
    private OBTAVEL_Tutorials.FingerTutorial finger1;
    private OBTAVEL_Tutorials.FingerTutorial finger3;
    private OBTAVEL_Tutorials.FingerTutorial finger4;
    private OBTAVEL_Tutorials.FingerTutorial finger5;

    private List<Func<float>> chainOfFuncts;

    GameObject slisedPart;

    int countAction;
    bool harvesterStartMove;
    int timer;
    bool timerWork = true;
    int age;

    int countPlay;
    int lastCountPlay;

    void Awake ()
    {
        FingerManager.Init();

        // The five fingers are built once here and later only played or hidden, so DrugPart never
        // creates new tutorials.
        finger1 = new OBTAVEL_Tutorials.FingerTutorial(new DragNDrop(arrayOctagon, 2f).SetLoops(-1)); 
        finger2 = new OBTAVEL_Tutorials.FingerTutorial(new DragNDrop(arrayHexagon, 2f).SetLoops(-1));
        finger3 = new OBTAVEL_Tutorials.FingerTutorial(new DragNDrop(arrayTriangle, 2f).SetLoops(-1));
        finger4 = new OBTAVEL_Tutorials.FingerTutorial(new DragNDrop(arraySquare, 2f).SetLoops(-1));
        finger5 = new OBTAVEL_Tutorials.FingerTutorial(new DragNDrop(arrayRectangle, 2f).SetLoops(-1));
    }

    // Use this for initialization
    void Start ()
    {
        AddFunctionsToChain();
        StartCoroutine("GoTimer");
    }

    void Check()
    {
        if (finger1 != null && finger1.IsPlaying) { finger1.Hide(); }
        if (finger2 != null && finger2.IsPlaying) { finger2.Hide(); }
        if (finger3 != null && finger3.IsPlaying) { finger3.Hide(); }
        if (finger4 != null && finger4.IsPlaying) { finger4.Hide(); }
        if (finger5 != null && finger5.IsPlaying) { finger5.Hide(); }
    }

    /// <summary>
    /// Subscribing on enable and unsubscribing on disable keeps the static event from calling
    /// StopPlay on a disabled or destroyed component.
    /// </summary>
    void OnEnable()
    {
        SubscribeInEvents();
    }

    void OnDisable()
    {
        UnSubscribeInEvents();
    }

    private void SubscribeInEvents()
    {
        LevelParting.Parting.startGringer += StopPlay;
    }

    private void UnSubscribeInEvents()
    {
        LevelParting.Parting.startGringer -= StopPlay;
    }


    public void AddFunctionsToChain()
    {
        chainOfFuncts = new List<Func<float>>();

        chainOfFuncts.Add(DrugPart);      
    }

    protected void GoHint()
    {
        // Only the first entry runs, and its returned float is ignored.
        chainOfFuncts[0]();

        // Stopping the timer here means the hint fires once, and counting resumes only after
        // StopPlay or ResetFingerHint.
        StopTimer();
    }

    IEnumerator GoTimer()
    {
        while (timerWork)
        {
            // Counts one per second because of the wait at the loop's end, and timer starts at 0,
            // so the hint fires on the tenth pass.
            timer++;
            if (timer >= 10)
            {
                print("START FINGERHINT!!!! -" + countAction);
                AddFunctionsToChain();

                if (countAction < 9) { ResetFunctionInChainAndPlay(countAction); }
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

    float DrugPart()
    {
        slisedPart = GameObject.FindGameObjectWithTag("Ground");

        if (slisedPart != null)
        {
            // Ship_part_3 plays finger4 (square path) and Ship_part_4 plays finger3 (triangle
            // path). The IsPlaying checks keep a finger from being restarted while it already
            // plays.
            if (slisedPart.name.Equals("Ship_part_1") && finger1.IsPlaying == false)
            {
                finger1.Play();
            }
            if (slisedPart.name.Equals("Ship_part_2") && finger2.IsPlaying == false)
            { 
                finger2.Play();
            }
            if (slisedPart.name.Equals("Ship_part_3") && finger4.IsPlaying == false)
            {
                finger4.Play();
            }
            if (slisedPart.name.Equals("Ship_part_4") && finger3.IsPlaying == false)
            { 
                finger3.Play();
            }
            if (slisedPart.name.Equals("Ship_part_5") && finger5.IsPlaying == false)
            { 
                finger5.Play();
            }
        }

        return 4f;
    }

    private void StopPlay()
    {
        // try to stop render hand
        Check();
        StopAllCoroutines();
        // StopTimer zeroes the count and clears timerWork, so Go_Timer must follow to set
        // timerWork back and start a fresh ten-second count.
        StopTimer();
        Go_Timer();
    }

    public void ResetFunctionInChainAndPlay(int countAction)
    {
        // countPlay rises only in ResetFingerHint, so on the fifth reset it reaches 5 and this
        // branch stops all coroutines instead of hinting.
        if (countPlay < 5)
        {
            // Removes the first countAction entries before GoHint runs entry 0. With countAction
            // at 0, as ResetFingerHint leaves it, nothing is removed.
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
