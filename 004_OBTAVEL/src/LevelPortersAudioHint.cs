/*
 * Plays a spoken hint after a stretch with no tapOn events from either source. A coroutine counts
 * seconds and, on reaching ten, runs the first function of a freshly rebuilt chain and restarts
 * the count. Any tap also restarts the count, so the hint repeats until the player taps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class LevelPortersAudioHint : MonoBehaviour {
	private List<Func<float>> chainOfFuncts;
	private int countAction;
	private int timer;
	private bool timerWork = true;
	private int age;
	private int countPlay;

	private bool canPressedRight = true;
	private bool canPressedLeft = true;
	private bool canPressedSaw = true; 
	private bool btnRightPressed;
	private bool btnLeftPressed;
	private bool btnSawPressed;
	// Use this for initialization
	void Start ()
	{
		AddFunctionsToChain();
		StartCoroutine("GoTimer");
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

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
		Martin.tapOn += StopPlay;
		DogPorter.tapOn += StopPlay;
	}

	private void UnSubscribeInEvents()
	{
		Martin.tapOn -= StopPlay;
		DogPorter.tapOn -= StopPlay;
	}

	IEnumerator GoTimer()
	{
		// timer rises before each one-second wait, so a fresh count reaches ten about nine seconds
		// after it starts.
		while (timerWork)
		{
			timer++;
			if(timer >= 10)
			{
				print("START AUDIOHINT!!!! -" +  countAction);
				AddFunctionsToChain();
				GoHint();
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

	public void AddFunctionsToChain()
	{
		chainOfFuncts = new List<Func<float>>();
		chainOfFuncts.Add(NeedTapOnPers);
	}

	protected void GoHint()
	{
		// Only the first entry runs. StopTimer zeroes the count, and Go_Timer starts a new
		// counting coroutine.
		chainOfFuncts[0]();
		StopTimer();
		Go_Timer();
	}
	
	//***************************************     Level1   ****************************************************
	
	private float NeedTapOnPers()
	{
		Porter.LevelPortersController.Instance.Phrase("p-82");
		return 4f;
	}

	#region reset event
	/// <summary>
	/// Any tap restarts the count from zero, postponing the next hint.
	/// </summary>
	void StopPlay()
	{
		StopAllCoroutines();
		StopTimer();
		Go_Timer();
	}
	#endregion
}
