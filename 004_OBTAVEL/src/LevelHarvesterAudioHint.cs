/*
 * Plays idle audio hints. A coroutine counts seconds, and from 30 onward each tick rebuilds the
 * age-specific list of hint functions, drops the steps already done and plays the first one left.
 * Button presses and taps on trunks, branches, seedlings, the garbage truck and stumps arrive
 * through static events. Each one can add to countAction (buttons count once per kind) and always
 * restarts the count from zero. ResetAudioHint clears the progress for a new round and counts
 * rounds; after five rounds no hint plays.
 */
using Harvester;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelHarvesterAudioHint : MonoBehaviour
{
    /// <summary>
    /// Rebuilt from scratch before each hint, because a hint removes entries from the front.
    /// </summary>
    private List<Func<float>> chainOfFuncts;
    private GameObject treeMovable;
    private Branch someTappedBranch;

    private Seedling someSeedling;

    private Stump someStump;
    /// <summary>
    /// Number of hint steps the player has already done; used as the number of entries to skip.
    /// </summary>
    private int countAction = 0;
    /// <summary>
    /// Seconds since the timer last restarted.
    /// </summary>
    private int timer;
    private bool timerWork = true;
    private int age;
    /// <summary>
    /// Rounds started by ResetAudioHint. Hints play only while it is below 5.
    /// </summary>
    private int countPlay;
    private bool btnRightPressed;
    private bool btnLeftPressed;
    private bool btnSawPressed;
    /// <summary>
    /// Ensure left/right presses add one step together, and the saw adds one step, per round.
    /// </summary>
    private bool canPressedRight =  true;
    private bool canPressedLeft = true;
    private bool canPressedSaw = true;

    [SerializeField]
    public GetButtonType btnRight;
    [SerializeField]
    public GetButtonType btnLeft;
    [SerializeField]
    public GetButtonType btnSaw;

    #region MonoBehaviour
    private void Start()
    {
        age = LevelHarvesterController.Instance.GetAge();
        if (age == 2)
            AddFunctionsToChainFor2Plus();
        else
            AddFunctionsToChainFor5Plus();
        // Started by name so that StopCoroutine("GoTimer") in StopTimer can stop it.
        StartCoroutine("GoTimer");
    }

    private void Update()
    {
        
    }

    private void OnEnable()
    {
        SubscribeInEvents();
    }

    private void OnDisable()
    {
        UnSubscribeInEvents();
    }
    #endregion

    #region Event Subscribe
    private void SubscribeInEvents()
    {
        GetButtonType.SomeButtonPressed += StopPlayOnPressButton;
        MainTreeMovableController.TapOnTrunk += StopPlay;
        HarvesterController.MoveTrunkPart += StopPlay;
        Seedling.TapOnSeedling += StopPlay;
        Branch.TapOnBranchUser += StopPlay;
        GarbageTruckController.TapOnGarbage += StopPlay;
        Stump.TapOnStump += StopPlay;
    }

    private void UnSubscribeInEvents()
    {
        GetButtonType.SomeButtonPressed -= StopPlayOnPressButton;
        MainTreeMovableController.TapOnTrunk -= StopPlay;
        HarvesterController.MoveTrunkPart -= StopPlay;
        Seedling.TapOnSeedling -= StopPlay;
        Branch.TapOnBranchUser -= StopPlay;
        GarbageTruckController.TapOnGarbage -= StopPlay;
        Stump.TapOnStump -= StopPlay;
    }
    #endregion

    #region Timer
    private IEnumerator GoTimer()
    {
        while (timerWork)
        {
            timer++;
            // A played hint restarts the timer through GoHint. If no hint plays because five
            // rounds have passed, the condition keeps holding and the list is rebuilt every
            // second.
            if (timer >= 30)
            {
                print("START AUDIOHINT!!!! -" + countAction);
                if (age == 2)
                    AddFunctionsToChainFor2Plus();
                else
                    AddFunctionsToChainFor5Plus();
                ResetFunctionInChainAndPlay(countAction);
            }
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Also sets timerWork to false, so Go_Timer must follow whenever counting should continue.
    /// </summary>
    public void StopTimer()
    {
        StopCoroutine("GoTimer");
        timer = 0;
        timerWork = false;
    }

    private void Go_Timer()
    {
        timerWork = true;
        StartCoroutine("GoTimer");
    }
    #endregion

    #region Stack Hints
    public void AddFunctionsToChainFor2Plus()
    {
        chainOfFuncts = new List<Func<float>>();
        chainOfFuncts.Add(MoveHarvester);
        chainOfFuncts.Add(TapOnButtonSaw);
        chainOfFuncts.Add(TapOnTreeMovable);
        chainOfFuncts.Add(TapOnTreeMovable);
        chainOfFuncts.Add(TapOnBranch);
        chainOfFuncts.Add(TapOnGarbageTrack);
        chainOfFuncts.Add(TapOnSeedling);
        chainOfFuncts.Add(TapOnStump);
    }

    public void AddFunctionsToChainFor5Plus()
    {
        chainOfFuncts = new List<Func<float>>();
        chainOfFuncts.Add(MoveHarvester);
        chainOfFuncts.Add(TapOnButtonSaw);
        chainOfFuncts.Add(TapOnTreeMovable);
        chainOfFuncts.Add(TapOnTreeMovable);
        chainOfFuncts.Add(TapOnBranch);
        chainOfFuncts.Add(TapOnGarbageTrack);
        chainOfFuncts.Add(TapOnBranch);
        chainOfFuncts.Add(TapOnGarbageTrack);
        chainOfFuncts.Add(TapOnSeedling);
        chainOfFuncts.Add(TapOnStump);
    }

    /// <summary>
    /// Plays the first remaining hint, then restarts the count from zero.
    /// </summary>
    protected void GoHint()
    {
        chainOfFuncts[0].Invoke();
        StopTimer();
        Go_Timer();
    }

    private float MoveHarvester()
    {
        LevelHarvesterController.Instance.Phrase("p-37");
        return 4;
    }

    private float TapOnButtonSaw()
    {
        LevelHarvesterController.Instance.Phrase("p-40");
        return 4;
    }

    /// <summary>
    /// Each hint returns a number: 10 here, 4, 3 or 2 elsewhere.
    /// </summary>
    private float TapOnTreeMovable()
    {
        treeMovable = GameObject.FindGameObjectWithTag("MovableTree");
        if (treeMovable)
			treeMovable.gameObject.GetComponent<MainTreeMovableController>().AudioHint();
        return 10;
       
    }

    private float TapOnBranch()
    {
        // If no object is tagged "Branch", the Branch found on an earlier call is hinted again.
        GameObject[] branches = GameObject.FindGameObjectsWithTag("Branch");
        if (branches.Length > 0)
        {
            someTappedBranch = branches[0].gameObject.GetComponent<Branch>();
        }
        if (someTappedBranch != null)
            someTappedBranch.AudioHint();
        return 3;
    }

    private float TapOnGarbageTrack()
    {
        GameObject garbageTrack = GameObject.FindGameObjectWithTag("Pump");
        if(garbageTrack != null)
        {
            garbageTrack.gameObject.GetComponent<GarbageTruckController>().AudioHint();
        }
        return 3;
    }

    private float TapOnSeedling()
    {
        // Hints only the first seedling whose GetStay() is false. Age 2 uses its TapableObject,
        // other ages its DragableObject.
        GameObject[] seedlings = GameObject.FindGameObjectsWithTag("Seedling");
        if (seedlings.Length > 0)
        {
            for (int i = 0; i < seedlings.Length; i++)
            {
                someSeedling = seedlings[i].gameObject.GetComponent<Seedling>();
                if (!someSeedling.GetStay())
                {
                    if (age == 2)
                        seedlings[i].gameObject.GetComponent<TapableObject>().AudioHint();
                    else
                        seedlings[i].gameObject.GetComponent<DragableObject>().AudioHint();
                    Debug.Log("!!!!!!!!!!!Tapped on Seedling!!!!!!!!!!!");
                    return 2;
                }
            }
        }
        return 2;
    }

    private float TapOnStump()
    {
        // Hints only the first stump whose GetStaySeddlingIn() is false.
        GameObject[] stumps = GameObject.FindGameObjectsWithTag("Stump");
        if (stumps.Length > 0)
        {
            for(int i = 0; i < stumps.Length; i++)
            {
                someStump = stumps[i].gameObject.GetComponent<Stump>();
                if (!someStump.GetStaySeddlingIn())
                {
                    stumps[i].gameObject.GetComponent<DropObjectResiver>().AudioHint();
                    return 2;
                }
            }
            
        }
        return 2;
    }
    #endregion
    #region Act on New Events for Hints
    private void StopPlayOnPressButton(LevelHarvesterButtonType type)
    {
        switch (type)
        {
            case LevelHarvesterButtonType.Right:
                btnRightPressed = true;
                break;
            case LevelHarvesterButtonType.Saw:
                btnSawPressed = true;
                break;
            case LevelHarvesterButtonType.Left:
                btnLeftPressed = true;
                break;
            default:
                break;
        }
        // Right and left share one step: whichever comes first counts, and the other is then
        // ignored. For example, Right, Left, Saw in one round gives countAction 2.
        if (btnRightPressed && canPressedRight || btnLeftPressed && canPressedLeft)
        {
            countAction++;
            canPressedRight = false;
            canPressedLeft = false;
        }
        else if (btnSawPressed && canPressedSaw)
        {
            countAction++;
            canPressedSaw = false;
        }
        StopTimer();
        Go_Timer();
    }

    /// <summary>
    /// The only coroutine this component starts is GoTimer, so StopAllCoroutines just ends the
    /// timer before it restarts.
    /// </summary>
    private void StopPlay()
    {
        countAction++;
        StopAllCoroutines();
        StopTimer();
        Go_Timer();
    }

    public void ResetFunctionInChainAndPlay(int countAction)
    {
        if (countPlay < 5)
        {
            // Once every step is counted, the last step stays in the chain.
            chainOfFuncts.RemoveRange(0, Mathf.Min(countAction, chainOfFuncts.Count - 1));
            GoHint();
        }
    }
    #endregion

    /// <summary>
    /// Starts a new round: counts it, clears the pressed and counted-once flags and countAction,
    /// and restarts the timer.
    /// </summary>
    public void ResetAudioHint() 
    {
        countPlay++;
        btnRightPressed = false;
        btnSawPressed = false;
        btnLeftPressed = false;
        canPressedLeft = true;
        canPressedRight = true;
        canPressedSaw = true;
        countAction = 0;
        StopTimer();
        Go_Timer();
    }
}
