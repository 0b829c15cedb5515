/*
 * Shows looping finger gestures that point the player at the next action in the harvester level.
 * Start picks a chain of hint steps by the controller's age: 2 gives the tap-only chain, and any
 * other age gives the chain with drags. GoTimer counts seconds, and after ten without interaction
 * it rebuilds the chain, drops the steps already done (countAction) and plays only the first
 * remaining step, which also stops the timer. Each player action event hides the playing fingers,
 * counts a step and restarts the countdown from zero. ResetFingerHint starts a new cycle and
 * raises countPlay, and from the fifth cycle on no hints play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Harvester;
using OBTAVEL_Tutorials;
using UnityEngine;

public class LevelHarvesterFinger : MonoBehaviour
{
    /// <summary>
    /// Tap targets: slot 0 is moved to the world origin, and slots 1 to 3 are overwritten at run
    /// time with the tree, branch and truck transforms.
    /// </summary>
    public Transform[] array;
    /// <summary>
    /// Drag path for the movable tree. At run time the last slot becomes the tree and the first is
    /// placed 2 units to its right; the middle points keep their Inspector values.
    /// </summary>
    public Transform[] array2;
    /// <summary>
    /// Drag path for the seedling: the first slot becomes the seedling and the last the current
    /// stump.
    /// </summary>
    public Transform[] array3;
    
    /// <summary>
    /// Kept so Check can hide any finger still playing; each step overwrites its own slot.
    /// </summary>
    private FingerTutorial finger1, finger2, finger3, finger4, finger5, finger6;
    private List<Func<float>> chainOfFuncts;
    private GameObject treeMovable;
    private Branch someTappedBranch;
    private Seedling someSeedling;
    private Stump someStump;
    /// <summary>
    /// Player actions counted this cycle, used as the number of chain steps to skip.
    /// </summary>
    private int countAction;
    /// <summary>
    /// Makes harvester movement count as only one action per cycle.
    /// </summary>
    private bool harvesterStartMove;
    private int timer;
    private int age;
    
    /// <summary>
    /// Cycles completed; hints stop once this reaches 5.
    /// </summary>
    private int countPlay;
    private int lastCountPlay;
    private bool timerWork = true;
    // Use this for initialization
    void Awake()
    {
        // The finger manager is initialised before Start creates the first finger.
        FingerManager.Init();
    }

    void Start()
    {
        // Read in Start, after the controller's Awake has loaded the age.
        age = LevelHarvesterController.Instance.GetAge();
        if (age == 2)
            AddFunctionsToChainFor2Plus();
        else
        {
            AddFunctionsToChainFor5Plus();
        }
        StartCoroutine("GoTimer");
    }
    /// <summary>
    /// Проверка играет ли палец
    /// </summary>
    void Check()
    {
        // Fingers are created by their steps, so each stays null until its step first runs; only
        // fingers that are playing are hidden.
        if (finger1 != null && finger1.IsPlaying)
        {
            finger1.Hide();
        }

        if (finger2 != null && finger2.IsPlaying)
        {
            finger2.Hide();
        }

        if (finger3 != null && finger3.IsPlaying)
        {
            finger3.Hide();
        }

        if (finger4 != null && finger4.IsPlaying)
        {
            finger4.Hide();
        }

        if (finger5 != null && finger5.IsPlaying)
        {
            finger5.Hide();
        }

        if (finger6 != null && finger6.IsPlaying)
        {
            finger6.Hide();
        }
    }

    #region Subscribe/Unsubscribe to events
    void OnEnable()
    {
        SubscribeInEvents();
    }

    void OnDisable()
    {
        UnSubscribeInEvents();
    }
    /// <summary>
    /// Подписка на эвенты тапа
    /// </summary>
    void SubscribeInEvents()
    {
        // Harvester moves go through StopPlayExt, so repeated movement counts once per cycle. Each
        // other listed event adds one action every time it fires.
        HarvesterController.MoveLeft += StopPlayExt;
        HarvesterController.MoveRight += StopPlayExt;
        ButtonController.ButtonSawDown += StopPlay;
        HarvesterController.SawingTrunk += StopPlay;
        MainTreeMovableController.TapOnTrunk += StopPlay;
        Branch.TapOnBranch += StopPlay;
        GarbageTruckController.TapOnGarbage += StopPlay;
        DropObjectResiver.SeedlingStand += StopPlay;
        Seedling.TapOnSeedling += StopPlay;
        Stump.TapOnStump += StopPlay;
    }

    /// <summary>
    /// Отписка от эвентов тапа
    /// </summary>
    void UnSubscribeInEvents()
    {
        HarvesterController.MoveLeft -= StopPlayExt;
        HarvesterController.MoveRight -= StopPlayExt;
        ButtonController.ButtonSawDown -= StopPlay;
        HarvesterController.SawingTrunk -= StopPlay;
        MainTreeMovableController.TapOnTrunk -= StopPlay;
        Branch.TapOnBranch -= StopPlay;
        GarbageTruckController.TapOnGarbage -= StopPlay;
        DropObjectResiver.SeedlingStand -= StopPlay;
        Seedling.TapOnSeedling -= StopPlay;
        Stump.TapOnStump -= StopPlay;
    }
    #endregion
    
   
    #region Add/Reset functions to chain
    /// <summary>
    /// Добавить функции в цепочку
    /// </summary>
    public void AddFunctionsToChainFor2Plus()
    {
        chainOfFuncts = new List<Func<float>>();
        chainOfFuncts.Add(MoveHarvester);
        chainOfFuncts.Add(TapOnTreeForSaw);
        chainOfFuncts.Add(TapTreeMovable);
        chainOfFuncts.Add(TapTreeMovable);
        chainOfFuncts.Add(TapOnBranch);
        chainOfFuncts.Add(TapOnTruck);
        chainOfFuncts.Add(TapOnSeedling);
        chainOfFuncts.Add(TapOnStump);
    }

    public void AddFunctionsToChainFor5Plus()
    {
        chainOfFuncts = new List<Func<float>>();
        chainOfFuncts.Add(MoveHarvester);
        chainOfFuncts.Add(TapOnTreeForSaw);
        chainOfFuncts.Add(DrugTreeMovable);
        chainOfFuncts.Add(DrugTreeMovable);
        chainOfFuncts.Add(TapOnBranch);
        chainOfFuncts.Add(TapOnTruck);
        chainOfFuncts.Add(TapOnBranch);
        chainOfFuncts.Add(TapOnTruck);
        chainOfFuncts.Add(DrugSeedling);
    }

    /// <summary>
    /// Plays only the first step of the trimmed chain, then stops the timer until the next
    /// interaction or reset.
    /// </summary>
    protected void GoHint()
    {
        chainOfFuncts[0].Invoke();
        StopTimer();
    }
   
    #endregion
    #region Timer

    IEnumerator GoTimer()
    {
        while (timerWork)
        {
            timer++;
            // Ten seconds without interaction trigger a hint. At countAction 9 or more nothing
            // plays and the count keeps rising.
            if (timer >= 10)
            {
                print("START FINGERHINT!!!! -" + countAction);
                if (age == 2)
                    AddFunctionsToChainFor2Plus();
                else
                {
                    AddFunctionsToChainFor5Plus();
                }
                if(countAction<9)
                    ResetFunctionInChainAndPlay(countAction);
            }
            yield return new WaitForSeconds(1);
        }
    }

    public void StopTimer()
    {
        StopCoroutine("GoTimer");
        timer = 0;
        timerWork = false;
    }

    /// <summary>
    /// Does not zero the timer; callers run StopTimer first to do that.
    /// </summary>
    void Go_Timer()
    {
        timerWork = true;
        StartCoroutine("GoTimer");
    }

    #endregion

    #region Functions

    /// <summary>
    /// Двигать харвестер в начале уровня
    /// </summary>
    private float MoveHarvester()
    {
        array[0].position = Vector3.zero;
        finger1 = new FingerTutorial(new Tap(array[0].position).SetLoops(-1));
        finger1.Play();
        return 4f;
    }
    
    /// <summary>
    /// Тап по дереву
    /// </summary>
    private float TapOnTreeForSaw()
    {
        // The tap is shown only when a current tree exists and is within the harvester's range;
        // the step still reports 4 s.
        if (LevelHarvesterController.Instance.currentTree != null && 
            LevelHarvesterController.Instance.Harvester.IsInDiapazon(LevelHarvesterController.Instance.currentTree.transform))
        {
            array[1] = LevelHarvesterController.Instance.currentTree.gameObject.transform;
            finger2 = new FingerTutorial(new Tap(array[1].position).SetLoops(-1));
            finger2.Play();
        }
        return 4f;
    }
    
    /// <summary>
    /// Подтянуть дерево
    /// </summary>
    private float DrugTreeMovable()
    {
        // ?. works here because FindGameObjectWithTag returns a real null when no object matches.
        // The finger starts 2 units right of the tree and ends on it.
        array2[array2.Length-1] = GameObject.FindGameObjectWithTag("MovableTree")?.transform;
        if (array2[array2.Length-1] != null)
        {
            array2[0].position = new Vector3(array2[array2.Length-1].position.x + 2, array2[array2.Length-1].position.y, 0);
            finger3 = new FingerTutorial(new DragNDrop(array2, 2f, PathType.Linear, PathMode.Full3D).SetLoops(-1, LoopType.Restart));
            finger3.Play();
        }

        return 10f;
    }
    
    /// <summary>
    /// Тап по дереву, только для 2+
    /// </summary>
    private float TapTreeMovable()
    {
        // Taps 2 units right of the movable tree.
        array2[0] = GameObject.FindGameObjectWithTag("MovableTree").gameObject.transform;
        finger3 = new FingerTutorial(new Tap(new Vector3(array2[0].position.x + 2, array2[0].position.y, 0)).SetLoops(-1));
        finger3.Play();
        return 10f;
    }
    
    /// <summary>
    /// Тап по веткам
    /// </summary>
    private float TapOnBranch()
    {
        // Points at whichever tagged branch is found first.
        array[2] = GameObject.FindGameObjectWithTag("Branch")?.transform;
        if (array[2] != null)
        {
            finger4 = new FingerTutorial(new Tap(array[2].position).SetLoops(-1));
            finger4.Play();
        }

        return 3f;
    }
    
    /// <summary>
    /// Тап по грузовику
    /// </summary>
    private float TapOnTruck()
    {
        // The truck hint targets the object tagged Pump.
        array[3] = GameObject.FindGameObjectWithTag("Pump").gameObject.transform;
        finger5 = new FingerTutorial(new Tap(array[3].position).SetLoops(-1));
        finger5.Play();
        return 3f;
    }
    
    /// <summary>
    /// Драг саженца
    /// </summary>
    private float DrugSeedling()
    {
        // The seedling is found by name here but by tag in TapOnSeedling.
        array3[array3.Length-1] = LevelHarvesterController.Instance.currentStump.gameObject.transform;
        array3[0] = GameObject.Find("Seedling")?.transform;
        if (array3[0] != null)
        {
            finger6 =
                new FingerTutorial(new DragNDrop(array3, 2f, PathType.Linear, PathMode.Full3D).SetLoops(-1, LoopType.Restart));
            finger6.Play();
        }

        return 2f;
    }
    /// <summary>
    /// Тап по саженцу
    /// </summary>
    private float TapOnSeedling()
    {
        array3[array3.Length-1] = LevelHarvesterController.Instance.currentStump.gameObject.transform;
        array3[0] = GameObject.FindGameObjectWithTag("Seedling")?.transform;
        if (array3[0] != null)
        {
            finger6 = new FingerTutorial(new Tap(array3[0].position).SetLoops(-1));
            finger6.Play();
        }

        return 2f;
    }
    
    /// <summary>
    /// Закидывание в стамп
    /// </summary>
    private float TapOnStump()
    {
        array3[array3.Length-1] = LevelHarvesterController.Instance.currentStump.gameObject.transform;
       
        if (array3[array3.Length-1] != null)
        {
            finger6 = new FingerTutorial(new Tap(array3[array3.Length-1].position).SetLoops(-1));
            finger6.Play();
        }
        return 2f;
    }
    #endregion
    
    #region Stop/ResetFunctionInChainAndPlay
    /// <summary>
    /// Остановка при тапе на объект
    /// </summary>
    void StopPlay()
    {
        // Counts the action, hides the fingers and restarts the 10-second countdown from zero.
        countAction++;
        Check();
        StopAllCoroutines();
        StopTimer();
        Go_Timer();
    }
    
    /// <summary>
    /// Остановка при тапе на объект
    /// </summary>
    void StopPlayExt()
    {
        // Only the first movement in a cycle is counted, but every movement hides the fingers and
        // restarts the countdown.
        if (!harvesterStartMove)
        {
            harvesterStartMove = true;
            countAction++;
        }
        Check();
        StopAllCoroutines();
        StopTimer();
        Go_Timer();
    }
    
    void StopPlayExt2()
    {
        if (!harvesterStartMove)
        {
            harvesterStartMove = true;
            Check();
            StopAllCoroutines();
            StopTimer();
            Go_Timer();
        }
    }
    /// <summary>
    /// Сброс функций в цепочке и запуск
    /// </summary>
    public void ResetFunctionInChainAndPlay(int countAction)
    {
        if (countPlay < 5)
        {
            // Skips the steps already done but always keeps the last one. Example with the 8-step
            // 2+ chain: countAction 3 removes 3 steps, so the hint is the second TapTreeMovable;
            // countAction 8 is capped at 7, which leaves TapOnStump.
            chainOfFuncts.RemoveRange(0, Mathf.Min(countAction, chainOfFuncts.Count - 1));
            GoHint();
        }
        else
        {
            // From the fifth cycle on, no hint plays and the countdown stops.
            StopAllCoroutines();
            StopTimer();
        }
    }
    #endregion

    public void StopFingers()
    {
        Check();
    }

    public void ResetFingerHint()
    {
        // Called by the controller on reload; each call starts a fresh cycle with a zeroed action
        // count and countdown.
        countPlay++;
        lastCountPlay = countPlay;
        harvesterStartMove = false;
        countAction = 0;
        StopTimer();
        Go_Timer();
    }
}
