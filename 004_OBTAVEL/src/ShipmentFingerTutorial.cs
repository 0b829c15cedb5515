/*
 * Shows a tap finger over the container that ShipmentController reports on a ship or container
 * click. The finger blinks on for the given duration and off for ten seconds, repeating until
 * StopFinger runs or the next click replaces it.
 */
using System.Collections;
using OBTAVEL_Tutorials;
using UnityEngine;

public class ShipmentFingerTutorial : MonoBehaviour
{
	public ShipmentController shipmentController;
	private bool _shipClickShown;
	private bool _containerClickShown;
	private Coroutine timerCoroutine1;
	private Coroutine timerCoroutine2;
	private FingerTutorial finger1;
	private FingerTutorial finger2;

	private IEnumerator TimerCoroutine(FingerTutorial finger, float duration)
	{
		// The loop has no exit of its own; only StopCoroutine in StopFinger ends it.
		while (true)
		{
			finger.Show();
			yield return  new WaitForSeconds(duration);
			finger.Hide();
			yield return new WaitForSeconds(10);
		}
	}
	
	/// <summary>
	/// Each call first stops the fingers already running, so StopFinger always reaches the one
	/// shown.
	/// </summary>
	private void OnShipClick(float duration, Transform container) 
	{
		StopFinger();
		finger1 = new FingerTutorial(new Tap(container.position, false).SetLoops(-1));
		finger1.Play();
		timerCoroutine1 = StartCoroutine(TimerCoroutine(finger1, duration));
	}
	
	private void OnContainerClick(float duration, Transform container)
	{
		StopFinger();
		finger2 = new FingerTutorial(new Tap(container.position, false).SetLoops(-1));
		finger2.Play();
		timerCoroutine2 = StartCoroutine(TimerCoroutine(finger2, duration));
	}

	private void Start()
	{
		FingerManager.Init();
		// Both handlers are added in Start, after FingerManager.Init, so no finger is built before
		// init.
		shipmentController.OnContainerClick += OnContainerClick;
		shipmentController.OnShipClick += OnShipClick;
	}

	/// <summary>
	/// Either coroutine or finger may still be null before the first click, hence the checks.
	/// </summary>
	public void StopFinger()
	{
		if (timerCoroutine1 != null)
			StopCoroutine(timerCoroutine1);
		if (timerCoroutine2 != null)
			StopCoroutine(timerCoroutine2);
		finger1?.Stop();
		finger2?.Stop();
	}
}
