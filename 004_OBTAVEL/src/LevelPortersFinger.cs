/*
 * Drives the finger tutorial for the porters level. A one-second coroutine counts idle seconds
 * and, after ten, shows a looping tap hint for the current step. Each step is a function in
 * chainOfFuncts; its front is trimmed by countAction so GoHint calls the right one and then stops
 * the timer. Taps on TapableDog, DogPorter or Martin hide any playing finger and restart the
 * count, and only TapableDog taps advance countAction. ResetFingerHint starts a new round.
 */
using System.Collections;
using System.Collections.Generic;
using OBTAVEL;
using OBTAVEL_Tutorials;
using UnityEngine;
using Random = UnityEngine.Random;

public class LevelPortersFinger : MonoBehaviour
{
    private FingerTutorial finger2;
    private FingerTutorial finger1;
    private FingerTutorial finger3;
    private FingerTutorial finger4;
    private List<System.Func<float>> chainOfFuncts;
    private GameObject dogStart;
    private Transform posDogWithBox;
    private GameObject treeMovable;
    private Branch someTappedBranch;
    private Seedling someSeedling;
    private Stump someStump;
    private int countAction;
    private bool harvesterStartMove;

    private int timer;
    private int age;
    private bool timerWork = true;
    private int countPlay;
    private int lastCountPlay;

    
    private void Awake() {
        FingerManager.Init();
    }
    
    private void Start()
    {
        AddFunctionsToChain();
        StartCoroutine("GoTimer");
    }
    
    /// <summary>
    /// Hides each finger that exists and is playing; fingers never created are still null and are
    /// skipped.
    /// </summary>
    private void Check()
    {
        if (finger1 != null)
        {
            if (finger1.IsPlaying == true)
            {
                finger1.Hide();
            }
        }

        if (finger2 != null)
        {
            if (finger2.IsPlaying == true)
            {
                finger2.Hide();
            }
        }

        if (finger3 != null)
        {
            if (finger3.IsPlaying == true)
            {
                finger3.Hide();
            }
        }

        if (finger4 != null)
        {
            if (finger4.IsPlaying == true)
            {
                finger4.Hide();
            }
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

    /// <summary>
    /// Subscribed in OnEnable and removed in OnDisable, so a disabled object gets no tap callbacks.
    /// </summary>
    private void SubscribeInEvents()
    {
        TapableDog.tapOn += StopPlay;
        DogPorter.tapOn += StopPlayExt;
        Martin.tapOn += StopPlayExt;
    }

    private void UnSubscribeInEvents()
    {
        TapableDog.tapOn -= StopPlay;
        DogPorter.tapOn -= StopPlayExt;
        Martin.tapOn -= StopPlayExt;
        
    }
    
    /// <summary>
    /// Rebuilt before each hint because ResetFunctionInChainAndPlay removes entries from the front.
    /// </summary>
    public void AddFunctionsToChain()
    {
        chainOfFuncts = new List<System.Func<float>>();
        chainOfFuncts.Add(TapOnDog1Start);
        chainOfFuncts.Add(TapOnDog2Start);
        chainOfFuncts.Add(TapOnDog3Start);
        chainOfFuncts.Add(TapOnDogWithBox);
    }

    protected void GoHint()
    {
        chainOfFuncts[0]();
        StopTimer();
    }

    private IEnumerator GoTimer()
    {
        while (timerWork == true)
        {
            timer++;
            // Counts seconds. Once 10 is reached the chain is rebuilt and the step countAction is
            // shown; at 4 to 8 placing taps that is the last step, the dog with the box.
            if (timer >= 10)
            {
                print("START FINGERHINT!!!! -" + countAction);
                AddFunctionsToChain();
                if (countAction < 9)
                     ResetFunctionInChainAndPlay(countAction);
            }
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// StopCoroutine by name only reaches coroutines started by name, as GoTimer is. Clearing timer
    /// makes the next start wait ten full seconds.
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

    /// <summary>
    /// Each TapOnDog…Start places a looping tap one unit above the object tagged Player. The three
    /// differ only in which finger field holds the hint, so Check can hide it.
    /// </summary>
    float TapOnDog1Start()
    {
        dogStart = GameObject.FindGameObjectWithTag("Player");
        finger1 = new FingerTutorial(new Tap(new Vector3(dogStart.transform.position.x, 
            dogStart.transform.position.y + 1, 0)).SetLoops(-1));
        
        if (finger1.IsPlaying == false)
        {
            finger1.Play();

        }
        return 4;
    }

    float TapOnDog2Start()
    {
        dogStart = GameObject.FindGameObjectWithTag("Player");
        
        finger3 = new FingerTutorial(new Tap(new Vector3(dogStart.transform.position.x, 
            dogStart.transform.position.y + 1, 0)).SetLoops(-1));
        if (finger3.IsPlaying == false) 
        {
            finger3.Play();
        }
        
        return 4;
    }
    
    float TapOnDog3Start()
    {
        dogStart = GameObject.FindGameObjectWithTag("Player");
        finger4 = new FingerTutorial(new Tap(new Vector3(dogStart.transform.position.x, 
            dogStart.transform.position.y + 1, 0)).SetLoops(-1));
        
        if (finger4.IsPlaying == false)
        {
            finger4.Play();
        }
        
        return 4;
    }
    
    /// <summary>
    /// Points at the dog the controller reports as holding the box, which starts as martinPos.
    /// </summary>
    float TapOnDogWithBox()
    {
        posDogWithBox = Porter.LevelPortersController.Instance.GetPosDogWithBox();
        finger2 = new FingerTutorial(new Tap(new Vector3(posDogWithBox.position.x, 
            posDogWithBox.position.y + 1, 0)).SetLoops(-1));
        
        if (finger2.IsPlaying == false)
        {
            finger2.Play();
        }
        
        return 4;
    }

    /// <summary>
    /// A TapableDog tap counts one more dog placed, hides the hint and restarts the idle count.
    /// StopAllCoroutines ends GoTimer before Go_Timer starts it again.
    /// </summary>
    void StopPlay()
    {
        countAction++;
        Check();
        StopAllCoroutines();
        StopTimer();
        Go_Timer();
    }

    /// <summary>
    /// The same restart for porter and Martin taps, but without advancing countAction, so the box
    /// step stays selected.
    /// </summary>
    void StopPlayExt()
    {
        Check();
        StopAllCoroutines();
        StopTimer();
        Go_Timer();
    }

    /// <summary>
    /// Removing Min(countAction, Count - 1) always leaves one entry. With four steps, countAction 1
    /// leaves TapOnDog2Start first, and 3 or more leaves only TapOnDogWithBox. Once countPlay
    /// reaches 5, no hint is shown and the timer stops.
    /// </summary>
    public void ResetFunctionInChainAndPlay(int countAction)
    {
        if (countPlay < 5)
        {
            chainOfFuncts.RemoveRange(0, Mathf.Min(countAction, chainOfFuncts.Count - 1));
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
    /// Starts a new round: counts it, returns to the first step and restarts the idle count.
    /// </summary>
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
