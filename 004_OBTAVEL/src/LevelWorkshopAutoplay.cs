/*
 * Plays a workshop microgame automatically after a period of idleness. StartAutoplay sets the age
 * through LevelWorkshopController and starts GoTimer, which ticks once a second. On the 20th tick
 * GoTimer builds the chain of step functions for the chosen microgame, hands it to
 * ResetFunctionInChainAndPlay and stops itself. StartLevelActions then invokes the steps in order,
 * waiting the seconds each one returns. Every step increments countAction, the number of steps
 * already done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Workshop;
using UnityEngine;

public class LevelWorkshopAutoplay : MonoBehaviour {
	public BrokenMotorManager brokMotMeneger;
	public CogwheelManager coghwellManager;
	public SpriteTouchHandler btnFixMotor,btnFixBattary;
	private List<Func<float>> chainOfFuncts;
	private GameObject treeMovable;
	private Seedling someSeedling;
	private Stump someStump;
	private int countAction;
	private int timer = 0,  age, countPlay;
	private bool timerWork = true;
	private Branch someTappedBranch;

	private void OnEnable() {SubscribeInEvents();}
	private void OnDisable() {UnSubscribeInEvents();}


	private void SubscribeInEvents() {
	}

	private void UnSubscribeInEvents() {
	}

	public void StartAutoplay(int indexMicrogame) {
		ResetAge();
		timerWork = true;
		StartCoroutine("GoTimer", indexMicrogame);
	}
	
	private IEnumerator GoTimer(int microgame) {
		while (timerWork) {
			timer++;
			// About 20 seconds pass before the demo starts, because each loop waits one second;
			// any index other than 0, 1 or 2 leaves chainOfFuncts unchanged.
			if(timer >= 20){
				print("START AUTOPLAY!!!! -" +countAction);
				switch (microgame) {
					case 0:
						AddFunctionsToChainForTapOnButFixMotor();						
						break;
					case 1:
						AddFunctionsToChainForTapOnButFixBattary();						
						break;
					case 2:
						AddFunctionsToChainForRepairDetail();
						break;
				}
				// countAction is how many steps ran before, so those leading entries are skipped;
				// on a fresh start it is 0 and the whole chain runs.
				ResetFunctionInChainAndPlay(countAction);
				StopTimer();	
			}
			yield return new WaitForSeconds(1.0f);
		}
	}

	private void StopTimer(){
		StopCoroutine("GoTimer");
		timer = 0;
		timerWork = false;
	}

	private void Go_Timer(){
		timer = 0;
		timerWork = true;
		StartCoroutine("GoTimer");
	}

	private void ResetAge() {
		LevelWorkshopController.Instance.SetAge(2);
	}

	public void AddFunctionsToChainForRepairDetail() {
		chainOfFuncts = new List<Func<float>>();
		chainOfFuncts.Add(	TapOnBrokenDetail);
		chainOfFuncts.Add( TapOnButtonDetail);		
	}

	public void AddFunctionsToChainForTapOnButFixMotor() {
		chainOfFuncts = new List<Func<float>>();
		chainOfFuncts.Add(TapOnMotor);		
	}

	public void AddFunctionsToChainForTapOnButFixBattary() {
		chainOfFuncts = new List<Func<float>>();
		chainOfFuncts.Add(TapOnBattary);		
	}

	public void AddFunctionsToChainForCoghwell() {
		chainOfFuncts = new List<Func<float>>();
		chainOfFuncts.Add(TapOnCoghwell);
	}

	/// <summary>
	/// Each step's return value is the pause before the next. Example: the repair chain taps the
	/// broken detail, waits 20 s, taps the button, waits 4 s and ends.
	/// </summary>
	protected IEnumerator StartLevelActions() {
		int countActions = 0;
		var delay = 0.0f;
		while (true) {
			if(countActions == chainOfFuncts.Count){
				break;
			}
			delay = chainOfFuncts[countActions].Invoke();
			countActions++;
			yield return new WaitForSeconds (delay);
		}
	}

	private float TapOnBrokenDetail() {
		countAction++;
		brokMotMeneger.AutoplayTapOnBrokenDetail();
		return 20.0f;
	}

	private float TapOnButtonDetail() {
		countAction++;
		brokMotMeneger.AutoplayTapOnButtonDetail();
		return 4.0f;
	}

	private float TapOnMotor() {
		countAction++;
		brokMotMeneger.AutoplayGoToCoghwell();
		return 10.0f;
	}

	private float TapOnBattary() {
		countAction++;
		brokMotMeneger.AutoplayGoTopiping();
		return 10.0f;
	}

	private float TapOnCoghwell() {
		countAction++;
		coghwellManager.Autoplay();
		return 3.0f;
	}

	/// <summary>
	/// Taps only the first Seedling-tagged object whose GetStay is false; in every case the next
	/// step waits 2 s.
	/// </summary>
	private float TapOnSeedling() {
		countAction++;
		var seedlings = GameObject.FindGameObjectsWithTag("Seedling");
		if(seedlings.Length > 0){
			for (int i = 0; i < seedlings.Length; i++) {
				someSeedling = seedlings[i].gameObject.GetComponent<Seedling>();
				if(!someSeedling.GetStay()){
					seedlings[i].gameObject.GetComponent<TapableObject>().Autoplay();	
					return 2.0f;
				}
			}
		}
		return 2.0f;
	}

	/// <summary>
	/// Hands an autoplay drop to the first stump with no seedling in it, then rebuilds the repair
	/// chain and restarts it past countAction entries.
	/// </summary>
	private float TapOnStump() {
		AddFunctionsToChainForRepairDetail();
		print("count action -"+countAction);
		var stumps = GameObject.FindGameObjectsWithTag("Stump");
		if(stumps.Length > 0){
			for (int i = 0; i < stumps.Length; i++) {
				someStump = stumps[i].gameObject.GetComponent<Stump>();
				if(!someStump.GetStaySeddlingIn()){
					stumps[i].gameObject.GetComponent<DropObjectResiver>().Autoplay();
					ResetFunctionInChainAndPlay(countAction);
					return 2.0f;
				}
			}
		}
		ResetFunctionInChainAndPlay(countAction);
		return 2.0f;
	}

	/// <summary>
	/// Both overloads count a step, cancel every coroutine on this component and restart the idle
	/// countdown from zero.
	/// </summary>
	private void StopPlay(LevelHarvesterButtonType type) {
		countAction++;
		StopAllCoroutines();
		Go_Timer();
	}
	private void StopPlay() {
		countAction++;
		StopAllCoroutines();
		Go_Timer();
	}

	/// <summary>
	/// With countPlay at 5 or more this only stops coroutines. Example: after both repair steps
	/// countAction is 2, so a rebuilt two-entry repair chain is emptied and StartLevelActions ends
	/// at once.
	/// </summary>
	public void ResetFunctionInChainAndPlay(int countAction) {
		StopAllCoroutines();
		if(countPlay < 5){
			chainOfFuncts.RemoveRange(0, countAction);	
			StartCoroutine(StartLevelActions());	
		}
	}

	/// <summary>
	/// Call between rounds so the next chain starts from its first step; each call uses up one of
	/// the five allowed rounds.
	/// </summary>
	public void ResetCountAction() {
		countPlay++;
		countAction = 0;
	}

}
