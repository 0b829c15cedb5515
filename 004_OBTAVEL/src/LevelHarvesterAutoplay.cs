using System;
using System.Collections;
using System.Collections.Generic;
using Harvester;
using UnityEngine;

/// <summary>
/// Runs the level steps on its own after 20 idle seconds. Any player tap restarts the countdown,
/// and play resumes from the step the player has reached.
/// </summary>
public class LevelHarvesterAutoplay : MonoBehaviour
{
    private bool timerWork = true;
    public GetButtonType btnRight, btnLeft, btnSaw;

    /// <summary>
    /// Each entry performs one step and returns how many seconds to wait before the next one runs.
    /// </summary>
    private List<Func<float>> chainOfFuncts;
    private GameObject treeMovable;
    private Branch someTappedBranch;
    private Seedling someSeedling;
    private Stump someStump;
    /// <summary>
    /// Counts the steps taken, by autoplay or by player taps. It is used as the number of leading
    /// entries to drop from a freshly built chain.
    /// </summary>
    private int countAction;
    private int timer;
    private int age;
    
    /// <summary>
    /// Counts finished seedling rounds. Once it reaches 5, autoplay no longer restarts.
    /// </summary>
    private int countPlay;
    // Use this for initialization
    void Start()
    {
        ResetAge();
        AddFunctionsToChain();
        StartCoroutine("GoTimer");
    }

    // Update is called once per frame
    void Update()
    {
        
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
        GetButtonType.SomeButtonPressed += StopPlay;
        MainTreeMovableController.TapOnTrunk += StopPlay;
        // The subscribed branch event is TapOnBranchUser, while the finger hints listen to
        // TapOnBranch.
        Branch.TapOnBranchUser += StopPlay;
        Seedling.TapOnSeedling += StopPlay;
        Stump.TapOnStump += StopPlay;
    }

    /// <summary>
    /// Отписка от эвентов тапа
    /// </summary>
    void UnSubscribeInEvents()
    {
        GetButtonType.SomeButtonPressed -= StopPlay;
        MainTreeMovableController.TapOnTrunk -= StopPlay;
        Seedling.TapOnSeedling -= StopPlay;
        Branch.TapOnBranchUser -= StopPlay;
        Stump.TapOnStump -= StopPlay;
    }
    #endregion

    #region Timer
    /// <summary>
    /// Запуск отсчета до старта автоплау
    /// </summary>
    /// <returns></returns>
    IEnumerator GoTimer()
    {
        while (timerWork)
        {
            timer++;
            // The coroutine ticks once per second, so 20 means about 20 idle seconds.
            if (timer >= 20)
            {
                print("START AUTOPLAY!!!! -" + countAction);
                // The chain is rebuilt first, because an earlier run shortened it with
                // RemoveRange.
                AddFunctionsToChain();
                ResetFunctionInChainAndPlay(countAction);
                
                // StopTimer stops this coroutine by name, so nothing after this call in the loop
                // body runs.
                StopTimer();
            }
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Отключить таймер
    /// </summary>
    void StopTimer()
    {
        StopCoroutine("GoTimer");
        timer = 0;
        timerWork = false;
    }
    
    void Go_Timer()
    {
        timer = 0;
        timerWork = true;
        StartCoroutine("GoTimer");
    }

    #endregion

    void ResetAge()
    {
        // Writes age 2 into the controller on Start, which replaces the age the controller read
        // from the buffer in Awake.
        LevelHarvesterController.Instance.SetAge(2);
    }
    #region Add/Reset functions to chain
    /// <summary>
    /// Добавить функции в цепочку
    /// </summary>
    public void AddFunctionsToChain()
    {
        chainOfFuncts = new List<Func<float>>();
        chainOfFuncts.Add(MoveHarvester);
        chainOfFuncts.Add(TapOnButtonSaw);
        // This step is listed twice because the movable tree is handled in two passes.
        chainOfFuncts.Add(TapOnTreeMovable);
        chainOfFuncts.Add(TapOnTreeMovable);
        chainOfFuncts.Add(TapOnBranch);
        chainOfFuncts.Add(TapOnSeedling);
        chainOfFuncts.Add(TapOnStump);
    }
    
    
    /// <summary>
    /// Запуск последовательности функций
    /// </summary>
    /// <returns></returns>
    protected IEnumerator StartLevelActions()
    {
        int countActions = 0;
        float delay = 0;

        while (true)
        {
            if (countActions == chainOfFuncts.Count)
                break;
            // The delay returned by a step is the wait before the next step, not before this one.
            delay = chainOfFuncts[countActions].Invoke();
            countActions++;
            yield return new WaitForSeconds(delay);
        }
    }
    #endregion

    #region Functions
    /// <summary>
    /// Двигать харвестер в начале уровня
    /// </summary>
    private float MoveHarvester()
    {
        countAction++;
        btnRight.On_ButtonDown();
        return 4f;
    }
    
    /// <summary>
    /// Нажатие на кнопку пилы
    /// </summary>
    private float TapOnButtonSaw()
    {
        countAction++;
        btnSaw.On_ButtonDown();
        return 4f;
    }

    /// <summary>
    /// Поднятие двигающегося дерева
    /// </summary>
    private float TapOnTreeMovable()
    {
        countAction++;
        treeMovable = GameObject.FindGameObjectWithTag("MovableTree");
        if (treeMovable)
        {
            treeMovable.gameObject.GetComponent<MainTreeMovableController>().Autoplay();
        }

        return 10f;
    }

    /// <summary>
    /// Тап по ветке
    /// </summary>
    private float TapOnBranch()
    {
        countAction++;
        var branches = GameObject.FindGameObjectsWithTag("Branch");

        if (branches.Length > 0)
        {
            someTappedBranch = branches[0].gameObject.GetComponent<Branch>();
        }

        // If no branch is found, this falls back to the branch found on an earlier call, and does
        // nothing if no branch has ever been found.
        if (someTappedBranch != null)
            someTappedBranch.Autoplay();
        return 3f;
    }

    /// <summary>
    /// Тап по саженцу
    /// </summary>
    private float TapOnSeedling()
    {
        countAction++;
        var seedlings = GameObject.FindGameObjectsWithTag("Seedling");

        if (seedlings.Length > 0)
        {
            for (int i = 0; i < seedlings.Length; i++)
            {
                someSeedling = seedlings[i].gameObject.GetComponent<Seedling>();
                if (!someSeedling.GetStay())
                {
                    seedlings[i].gameObject.GetComponent<TapableObject>().Autoplay();
                    return 2f;
                }
            }
        }

        return 2f;
    }

    /// <summary>
    /// Закидывание в пенек
    /// </summary>
    private float TapOnStump()
    {
        // Rebuilds the full chain and plays it from its first step, because this is the last step
        // and the cycle starts again for the next seedling.
        AddFunctionsToChain();
        print("count action -" + countAction);
        var stumps = GameObject.FindGameObjectsWithTag("Stump");
        if (stumps.Length > 0)
        {
            for (int i = 0; i < stumps.Length; i++)
            {
                someStump = stumps[i].gameObject.GetComponent<Stump>();

                if (!someStump.GetStaySeddlingIn())
                {
                    stumps[i].gameObject.GetComponent<DropObjectResiver>().Autoplay();
                    // This restart stops all coroutines, including the one that called this step,
                    // so the returned delay is never waited on.
                    ResetFunctionInChainAndPlay(0);
                    return 2f;
                }
            }
        }

        ResetFunctionInChainAndPlay(0);
        
        return 2f;
    }
    #endregion
    #region StopPlay
    void StopPlay(LevelHarvesterButtonType type)
    {
        countAction++;
        // Stops the running chain as well as the timer, so autoplay never acts while the player is
        // acting.
        StopAllCoroutines();
        Go_Timer();
    }
    
    void StopPlay()
    {
        countAction++;
        StopAllCoroutines();
        Go_Timer();
    }
    #endregion
    /// <summary>
    /// Сброс функций в цепочке и запуск
    /// </summary>
    public void ResetFunctionInChainAndPlay(int countAction)
    {
        // Coroutines stop even when countPlay is 5 or more, so autoplay simply ends.
        StopAllCoroutines();
        if (countPlay < 5)
        {
            // Taps counted beyond the chain's steps leave its last step to play.
            chainOfFuncts.RemoveRange(0, Mathf.Min(countAction, chainOfFuncts.Count - 1));
            StartCoroutine(StartLevelActions());
        }
    }

    public void ResetCountAction()
    {
        // Called once per planted seedling, through LevelHarvesterController.ResetCountAction.
        countPlay++;
        countAction = 0;
    }
}
