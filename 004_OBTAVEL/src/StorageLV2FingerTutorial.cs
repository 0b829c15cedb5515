using OBTAVEL_Tutorials;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a tapping finger on the loader button for age 2 only, driven by events from
/// loaderMainScript.
/// </summary>
public class StorageLV2FingerTutorial : MonoBehaviour {
    /// <summary>
    /// ЛоадерМэйнСкрипт, от которого нам надо получить события обучения.
    /// </summary>
    public LoaderMainScript loaderMainScript;
    /// <summary>
    /// Места для пальцев обучения, которые будут указывать пользователю на горизонтальные кнопки.
    /// </summary>
    public Transform[] leftRightButtons;
    /// <summary>
    /// Места для пальцев обучения, которые будут указывать пользователю на вертикальные кнопки.
    /// </summary>
    public Transform[] bottomUpButtons;
    /// <summary>
    /// Место для показа пальца обучения, которое будет указывать пользователю на красную большую кнопку.
    /// </summary>
    public Transform redButton;

    public Transform buttonTruck;

    /// <summary>
    /// Пальцевое обучение.
    /// </summary>
    private FingerTutorial finger;

    private Coroutine timerCoroutine;

    private void OnHorizontalArrowExplain(float duration) {
    }

    private void OnVerticalArrowExplain(float duration) {
    }

    /// <summary>
    /// Loops forever: shows the finger for duration seconds, then hides it for 10 s; it only ends
    /// through StopFinger.
    /// </summary>
    private System.Collections.IEnumerator TimerCoroutine(FingerTutorial finger, float duration) {
        while(true) {
            finger.Show();
            yield return new WaitForSeconds(duration);
            finger.Hide();
            yield return new WaitForSeconds(10);
        }
    }

    private void OnButtonTruckReady(float duration) {
        // For any age other than 2, no finger is created and no coroutine is started.
        if (OBTAVEL.BufferManager.GetVar<int>(OBTAVEL.BufferManagerData.Vars.Age) != 2) {
            return;
        }

        finger = new FingerTutorial(new Tap(buttonTruck.position, false).SetLoops(-1)).SetLoops(1000);
        finger.Play();
        // The handle is kept so StopFinger can end the show/hide loop; a second event would
        // overwrite it and leave the earlier loop running.
        timerCoroutine = StartCoroutine(TimerCoroutine(finger,duration));        
    }

    private void OnRedButtonExplain(float duration) {
    }

    /// <summary>
    /// Подписка на событие обучения "loaderMainScript".
    /// </summary>
    private void Awake() {
        // FingerManager must be initialised before any FingerTutorial is built in
        // OnButtonTruckReady.
        FingerManager.Init();

        loaderMainScript.OnHorizontalArrowExplain += OnHorizontalArrowExplain;
        loaderMainScript.OnVerticalArrowExplain += OnVerticalArrowExplain;
        loaderMainScript.OnRedButtonExplain += OnRedButtonExplain;
        loaderMainScript.OnButtonTruckReady += OnButtonTruckReady;
    }

    /// <summary>
    /// Null checks allow calling this when the finger was never created, as happens for other ages.
    /// </summary>
    public void StopFinger() {
        if(timerCoroutine != null) {
            StopCoroutine(timerCoroutine);
        }

        if(finger != null) {
            finger.Stop();
        }
    }
}
