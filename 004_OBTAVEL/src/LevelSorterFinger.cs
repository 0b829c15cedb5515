/*
 * Shows a looping tap hint on a bolt or gear once the player has gone ten seconds without a tap,
 * then repeats it every ten seconds. GoTimer counts seconds, and at ten it rebuilds the one-entry
 * chain and calls ResetFunctionInChainAndPlay, which runs GoHint. GoHint plays DrugSpray and
 * restarts GoTimer from zero. A tap raised by SorterController hides the finger and restarts the
 * count. Each ResetFingerHint call counts one round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Policy;
using OBTAVEL_Tutorials;
using UnityEngine;
using SorterController = Sorter.SorterController;

public class LevelSorterFinger : MonoBehaviour {
	private bool timerWork = true;
	private GameObject[] elementPos;
	private FingerTutorial finger1;
	

	private List<Func<float>> chainOfFuncts;
	private int countAction;
	private bool harvesterStartMove;
	private int timer;
	private int age;

	private int countPlay;
	private int lastCountPlay;

	/// <summary>
	/// FingerManager.Init runs in Awake so it comes before the first FingerTutorial that DrugSpray
	/// creates.
	/// </summary>
	private void Awake()
	{
		FingerManager.Init();
	}
	
	void Start () {
		AddFunctionsToChain();
		StartCoroutine("GoTimer");
	}

	private void Check () {
		if (finger1 != null && finger1.IsPlaying)
			finger1.Hide();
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
		// The handler is added in OnEnable and removed in OnDisable, so a disabled object gets no
		// taps.
		Sorter.SorterController.tapOnElement += StopPlay;  
	}

	private void UnSubscribeInEvents()
	{
		Sorter.SorterController.tapOnElement -= StopPlay;
	}

	public void AddFunctionsToChain()
	{
		chainOfFuncts = new List<Func<float>>();
		chainOfFuncts.Add(DrugSpray);
	}


	protected void GoHint()
	{
		// Only index 0 is run, and GoTimer rebuilds the chain with DrugSpray alone before each
		// call.
		chainOfFuncts[0].Invoke();
		// StopTimer stops the running GoTimer by name and zeroes timer. Go_Timer then starts a
		// fresh one, so the next hint comes ten seconds later.
		StopTimer();
		Go_Timer();
	}

	IEnumerator GoTimer()
	{
		while (timerWork)
		{
			timer++;

			// timer rises once a second, so this fires after ten seconds with no tap or hint in
			// between.
			if (timer >= 10) {
				print("START FINGERHINT!!!! -" + countAction);
				AddFunctionsToChain();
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

	private void Go_Timer()
	{
		timerWork = true;
		StartCoroutine("GoTimer");
	}


	private float DrugSpray()
	{
		// Only the first Ground object above local y -1 whose name starts with Bolt or Gear gets a
		// finger. If none matches, no finger is made.
		elementPos = GameObject.FindGameObjectsWithTag("Ground");
		for (int i = 0; i < elementPos.Length; i++) {
			if (elementPos[i].transform.localPosition.y > -1) {
				if (elementPos[i].name.StartsWith("Bolt") || elementPos[i].name.StartsWith("Gear")) {
					finger1 = new FingerTutorial(new Tap(elementPos[i].transform.position, false).SetLoops(-1));
					if (elementPos != null) {
						if (!finger1.IsPlaying)
							finger1.Play();

						// Parenting the spawned prefab to the element, keeping its world position,
						// makes the finger follow the element as it moves.
						GameObject fingerObject = GameObject.Find("FingerPrefab(Clone)");
						if (fingerObject != null)
							fingerObject.transform.SetParent(elementPos[i].transform, true);

					}

					break;
				}
			}
		}

		return 4;
	}

	private void StopPlay()
	{
		Check();
		StopAllCoroutines();
		StopTimer();
		Go_Timer();
	}
	public void ResetFunctionInChainAndPlay(int countAction)
	{
		// Once ResetFingerHint has raised countPlay to 5, a timeout stops the timer instead of
		// showing a hint.
		if(countPlay<5){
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
