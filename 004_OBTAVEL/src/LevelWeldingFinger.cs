/*
 * Shows a looping tap hint on the object tagged "Ground" after about ten seconds without the
 * player taking a part. A once-per-second coroutine counts up, and at ten it rebuilds a one-entry
 * function list and runs TapOnPart, after which the count stops. WeldingController.takePart hides
 * the finger and restarts the count. After five calls to ResetFingerHint, the hint is no longer
 * shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelWeldingFinger : MonoBehaviour
{
    private Transform partPos;
    private List<System.Func<float>> chainOfFuncts;
    private OBTAVEL_Tutorials.FingerTutorial finger1;

    int countAction;
    bool harvesterStartMove;
    int timer;
    bool timerWork = true;
    int age;

    int countPlay;
    int lastCountPlay;

    void Awake()
    {
        FingerManager.Init();
    }

    void Start ()
    {
        AddFunctionsToChain();
        StartCoroutine("GoTimer");
    }

    void Check()
    {
        if (finger1 != null && finger1.IsPlaying) { finger1.Hide(); }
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
    /// Paired with the removal in UnSubscribeInEvents, so the static event does not keep a disabled
    /// component listening.
    /// </summary>
    private void SubscribeInEvents()
    {
        WeldingController.takePart += StopPlay;
    }

    private void UnSubscribeInEvents()
    {
        WeldingController.takePart -= StopPlay;
    }

    public void AddFunctionsToChain()
    {
        chainOfFuncts = new List<System.Func<float>>();

        chainOfFuncts.Add(TapOnPart);
    }

    protected void GoHint()
    {
        chainOfFuncts[0]();

        StopTimer();
    }

    IEnumerator GoTimer()
    {
        while (timerWork)
        {
            timer++;
            // The hint fires on the tenth one-second pass, and GoHint then stops this coroutine.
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

    /// <summary>
    /// A new FingerTutorial is built on every call, so one still showing is hidden first.
    /// </summary>
    float TapOnPart()
    {
        GameObject part = GameObject.FindGameObjectWithTag("Ground");
        // With no tagged part nothing is shown, yet GoHint still stops the timer afterwards.
        if (part == null) { return 4f; }

        partPos = part.transform;
        Check();
        finger1 = new OBTAVEL_Tutorials.FingerTutorial(new Tap(partPos, false).SetLoops(-1));

        if (partPos != null && finger1.IsPlaying == false)
        {
            finger1.Play();
        }

        return 4f;
    }

    private void StopPlay()
    {
        // try to stop render hand
        Check();
        StopAllCoroutines();
        // Order matters: StopTimer zeroes the count and clears timerWork, then Go_Timer sets
        // timerWork again and restarts the count.
        StopTimer();
        Go_Timer();
    }

    public void ResetFunctionInChainAndPlay(int countAction)
    {
        // countPlay is raised only by ResetFingerHint, so after five resets this branch stops
        // hinting until the component restarts.
        if (countPlay < 5)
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
