/*
 * On start, backs this object to startPos over three seconds with looping engine sounds, then
 * raises carInPosition. Separately, a bird sound repeats every eight seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using OBTAVEL;
using OBTAVEL.Audio;

public class CarPorter : MonoBehaviour {
    public static event Porter.Callback carInPosition;

    public Transform startPos;

    private Animator animation;

	// Use this for initialization
	void Start () {
        animation = gameObject.GetComponentInChildren<Animator>();
        MoveToStart(startPos.position);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// The loop has no exit, so it runs until Unity stops the coroutine, such as when the game
    /// object is deactivated or destroyed.
    /// </summary>
    IEnumerator BirdsSounds(float delay)
    {
        while (true)
        {
            yield return new WaitForSeconds(delay);
            AudioController.PlaySound("Ptizu", StreamGroup.FX);
        }
    }

    void MoveToStart(Vector3 pos) {
        animation.SetTrigger("Back");
        AudioController.PlaySound("Gryzovaya machina", StreamGroup.FX, 1, true);
        AudioController.PlaySound("Pikaet zadnii xod", StreamGroup.FX, 1, true);
        AudioController.PlaySound("Zavod", StreamGroup.FX, 1, true);
        StartCoroutine(BirdsSounds(8f));
        // On arrival, two of the looping sounds stop while the third keeps playing, and Idle is
        // triggered before listeners are told.
        transform.DOMove(pos, 3).OnComplete(() => {
            AudioControllerBase.StopSound("Pikaet zadnii xod");
            AudioControllerBase.StopSound("Gryzovaya machina");
            animation.SetTrigger("Idle");
            if (carInPosition != null)
                carInPosition();
        });
        
            
	}
}
