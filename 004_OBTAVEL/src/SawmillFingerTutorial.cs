/*
 * Shows tap hints for the sawmill tutorial. Start prepares FingerManager and subscribes to three
 * SawmilController click events, each carrying a hint duration and a target transform. Each event
 * starts a tap animation at the target's position and a coroutine that toggles the hint's
 * visibility. The three finger and coroutine fields share one lifecycle, since every handler and
 * any outside caller ends them through StopFinger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SawmillFingerTutorial : MonoBehaviour
{
    public SawmilController sawmillController;

    OBTAVEL_Tutorials.FingerTutorial finger1;
    OBTAVEL_Tutorials.FingerTutorial finger2;
    OBTAVEL_Tutorials.FingerTutorial finger3;

    Coroutine timerCoroutine1;
    Coroutine timerCoroutine2;
    Coroutine timerCoroutine3;

    /// <summary>
    /// Loops until stopped: with duration 3, the hint is visible from 0 to 3 s, hidden from 3 to 13
    /// s, visible again from 13 to 16 s, and so on.
    /// </summary>
    private IEnumerator TimerCoroutine(OBTAVEL_Tutorials.FingerTutorial finger, float duration)
    {
        while (true)
        {
            finger.Show();

            yield return new WaitForSeconds(duration);

            finger.Hide();

            yield return new WaitForSeconds(10f);
        }
    }

    /// <summary>
    /// Each click event first stops the hints already running, then starts a fresh hint and
    /// coroutine, so StopFinger always reaches the one shown.
    /// </summary>
    private void OnClickOnTrunk(float duration, Transform trunk)
    {
        StopFinger();

        finger1 = new OBTAVEL_Tutorials.FingerTutorial(new Tap(trunk.position)
                    .SetLoops(-1));

        finger1.Play();

        timerCoroutine1 = StartCoroutine(TimerCoroutine(finger1, duration));
    }

    private void OnClickPeeloRama(float duration, Transform peelorama)
    {
        StopFinger();

        finger2 = new OBTAVEL_Tutorials.FingerTutorial(new Tap(peelorama.position)
                        .SetLoops(-1));

        finger2.Play();

        timerCoroutine2 = StartCoroutine(TimerCoroutine(finger2, duration));
    }

    private void OnClickOnBeam(float duration, Transform beam)
    {
        StopFinger();

        finger3 = new OBTAVEL_Tutorials.FingerTutorial(new Tap(beam.position)
                       .SetLoops(-1));

        finger3.Play();

        timerCoroutine3 = StartCoroutine(TimerCoroutine(finger3, duration));
    }

    void Start()
    {
        FingerManager.Init();

        sawmillController.OnClickOnTrunk += OnClickOnTrunk;
        sawmillController.OnClickOnPeeloRama += OnClickPeeloRama;
        sawmillController.OnClickOnBeam += OnClickOnBeam;
    }

    /// <summary>
    /// Checks each field for null because a field stays unset until its event first fires; stopping
    /// the coroutines before the fingers prevents a later Show on a stopped finger.
    /// </summary>
    public void StopFinger()
    {
        if (timerCoroutine1 != null)
            StopCoroutine(timerCoroutine1);

        if (timerCoroutine2 != null)
            StopCoroutine(timerCoroutine2);

        if (timerCoroutine3 != null)
            StopCoroutine(timerCoroutine3);

        if (finger1 != null)
            finger1.Stop();

        if (finger2 != null)
            finger2.Stop();

        if (finger3 != null)
            finger3.Stop();
    }
}
