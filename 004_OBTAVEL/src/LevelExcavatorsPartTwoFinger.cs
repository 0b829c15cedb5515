/*
 * Shows tutorial finger hints on the excavator's take and drop buttons while the player is idle. A
 * coroutine counts seconds; when the count reaches 10 it rebuilds a two-entry chain of hint
 * functions (take, drop). It then drops the first countAction entries, runs the first remaining
 * one and restarts the count. The excavator's take and drop events hide any playing finger, set
 * countAction so the next hint targets the other button, and restart the count. Once
 * ResetFingerHint has raised countPlay to 5, a due hint stops the timer instead of playing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using OBTAVEL_Tutorials;

public class LevelExcavatorsPartTwoFinger : MonoBehaviour
{

    public Transform[] array;

    private FingerTutorial finger1;
    private FingerTutorial finger2;

    List<Func<float>> chainOfFuncts;
    


    private GameObject treeMovable;

    private Branch someTappedBranch;
    private Seedling someSeedling;
    private Stump someStump;

    private int countAction = 0;

    private bool harvesterStartMove = false;

    private bool timerWork = true;

    private int timer = 0;
    private int age;

    private int countPlay;
    private int lastCountPlay;


    void Awake()
    {
        FingerManager.Init();

        // array must hold at least two transforms: index 0 marks the take button, index 1 the drop
        // button.
        finger1 = new FingerTutorial(new Tap(array[0].position).SetLoops(-1));
        finger2 = new FingerTutorial(new Tap(array[1].position).SetLoops(-1));
    }


    void Start()
    {
        AddFunctionsToChain();
        StartCoroutine ("GoTimer");

    }

    void Check(){
       
        if (finger1 != null && (finger1.IsPlaying == true))
        {
            finger1.Hide();
        };
        if (finger2 != null && (finger2.IsPlaying == true))
        {
            finger2.Hide();
        };    	
    }

    void OnEnable()
    {
        SubscribeInEvents();
    }
    void OnDisable() {

        UnSubscribeInEvents();
    }

    private void SubscribeInEvents()
    {
        ExcavatorController.takeStart += StopPlayTake;
        ExcavatorController.dropStart += StopPlayDrop;

    }
    private void UnSubscribeInEvents()
    {
        ExcavatorController.takeStart -= StopPlayTake;
        ExcavatorController.dropStart -= StopPlayDrop;
    }

    public void AddFunctionsToChain()
    {
        chainOfFuncts = new List<Func<float>>();

        chainOfFuncts.Add(TapOnTakeBtn);
        chainOfFuncts.Add(TapOnDropBtn);
    }

    protected void GoHint(){
       
        // The returned float is ignored; the timer is then reset to 0 and started again.
        chainOfFuncts[0].Invoke();

        StopTimer();
        Go_Timer();
    }

    IEnumerator GoTimer()
    {
        while (timerWork)
        {




            // The first tick runs as soon as the coroutine starts, so timer reaches 10 about nine
            // seconds later.
            timer++;


            if (timer >= 10){

                print("START FINGERHINT!!!! -" + countAction);
                AddFunctionsToChain();

                // countAction is 1 after a take and 0 after a drop, and picks the take or drop hint.
                if (countAction < 9)
                {
                    ResetFunctionInChainAndPlay(countAction);
                };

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

    float TapOnTakeBtn()
    {
        if (LevelExcavatorsControllerPartTwo.Instance.IsBtnTakeActive())
        {
            // The take finger starts only when the take button is active and the finger is not
            // already playing; either way 4 is returned.
            if (finger1.IsPlaying == false){
                finger1.Play();
            }
            return 4f;
        }
        return 4f;
    }

    float TapOnDropBtn()
    {
        if (LevelExcavatorsControllerPartTwo.Instance.IsBtnDropActive())
        {
            // The drop hint also needs a current car whose name starts with "GarbageTruck".
            if ((LevelExcavatorsControllerPartTwo.Instance.GetCurrentCar() != null) && (LevelExcavatorsControllerPartTwo.Instance.GetCurrentCar().name.StartsWith("GarbageTruck")))
            {
                if (finger2.IsPlaying == false)
                {
                    finger2.Play();
                }
                return 4f;
            }
        }
        return 4f;
    }

    void StopPlayTake()
    {
        countAction = 1;

        Check();
        // StopAllCoroutines also ends GoTimer, and Go_Timer then starts a fresh count from 0.
        StopAllCoroutines();

        StopTimer();
        Go_Timer();
    }

    void StopPlayDrop()
    {
        countAction = 0;

        Check();
        StopAllCoroutines();
        StopTimer();
        Go_Timer();
    }



    public void ResetFunctionInChainAndPlay(int countAction)
    {
        // countPlay only rises in ResetFingerHint. At 5 or more the timer stays stopped until a
        // take, drop or ResetFingerHint starts it again.
        if (countPlay < 5)
        {
            // countAction 1 removes the take entry so the drop hint runs; 0 removes nothing so the
            // take hint runs. The chain is rebuilt before every call, so removals never
            // accumulate.
            chainOfFuncts.RemoveRange(0, countAction);
            GoHint();
            
        }else{

            StopAllCoroutines();
            StopTimer();
        };
    }

    public void StopFingers(){
        
		Check();
    }
    public void ResetFingerHint()
    {
        countPlay = countPlay + 1;

        lastCountPlay = countPlay;

        harvesterStartMove = false;
        countAction = 0;

        StopTimer();
        Go_Timer();
    }
}
