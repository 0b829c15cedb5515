/*
 * Scrolls a stack of ParalaxPlan layers from a virtual camera position that advances at Movespeed
 * units per second, forward or, when goBack is set, backward. Start passes the action camera
 * position and half the screen width to each plan. Each frame, Update moves the plans by that
 * frame's change in CamPos and advances the clouds if present. The last plan's secondPlanParalax
 * is passed as the largest factor for every plan's vertical offset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using OBTAVEL;


public class ParalaxBackground : MonoBehaviour {
	// static
	public static ParalaxBackground Instance;

	public enum BackGroundColor { Green, Orange, Blue, Purple };

	// properties
	public CloudsControler Clouds;
	public bool goBack;

	// serialization
	public Camera Cam;
	public Transform ActionCamT;
	public float CamPos, LastCamPos;
	public ParalaxPlan[] Paralaxers;

	// using variables
	private Vector2 Shift;
	private Vector3 tmpV3;
	private float max_y, min_y;
	private float gen_dist;
	public float Movespeed;

	// Override functions
	void Awake() {
		Instance = this;
	}

	public void SetSpeed(float speed){
		Movespeed = speed;
	}

	public void SlowDownSpeed(float interval){
		StartCoroutine("DownSpeed", interval);
	}

	/// <summary>
	/// Lowers Movespeed by interval once a second and clamps it at 0. Example: speed 3 with
	/// interval 1 goes 2, 1, 0, and then the loop ends.
	/// </summary>
	IEnumerator DownSpeed(float interval){
		while(Movespeed > 0){
			Movespeed -= interval;//скорость снижения
			if(Movespeed < 0){
				Movespeed = 0;
			}
			print("Speed - "+Movespeed);
			yield return new WaitForSeconds(1.0f);
		}
	}

	public float GetSpeed(){
		return Movespeed;
	}

	void Start() {
		if (Cam != null && ActionCamT != null){
			// With a 16/9 aspect this gives 12.9 × 1.78 × 0.5 ≈ 11.47 world units.
			float screen_h_width = 12.9f * Cam.aspect * 0.5f; //*0.5 - is for half Horizontal size

			foreach (ParalaxPlan plan in Paralaxers) {
				// передать расположение камеры
				plan.Init((Vector2)ActionCamT.position, screen_h_width);
			}
			MovePlans ();
		}

		if (Clouds != null){
			Clouds.Init();
		}
	}

	public void ResetPlans(){
		// tmpV3 is assigned nowhere else in this class, so x and z are 0 and only y follows the
		// camera.
		tmpV3.y = ActionCamT.position.y;
		transform.position = tmpV3;
	}

	void Update () {
		if(!goBack){
			MovePlans();
		}else{
			MovePlansBack();
		}

		if (Clouds != null){
			Clouds.Process();
		}
	}

	// non override functions
	public void MovePlans () {
		CamPos += Time.deltaTime * Movespeed;
		// Shift.y is never set, so plans always receive a shift.y of 0.
		Shift.x = CamPos - LastCamPos;
		foreach (ParalaxPlan plan in Paralaxers) {
			if (ActionCamT != null){
				plan.MoveBackground(Shift, ActionCamT.position, Paralaxers[Paralaxers.Length - 1].secondPlanParalax);
			}
		}
		LastCamPos = CamPos;
	}

	public void MovePlansBack () {
		CamPos -= Time.deltaTime * Movespeed;
		Shift.x = CamPos - LastCamPos;
		foreach (ParalaxPlan plan in Paralaxers) {
			plan.MoveBackgroundBack(Shift, ActionCamT.position, Paralaxers[Paralaxers.Length - 1].secondPlanParalax);
		}
		LastCamPos = CamPos;
	}

	public void ResetCamera(){
		Cam = null;
		ActionCamT = null;
	}

	/// <summary>
	/// Both must be set before Start runs, or the plans are never initialised.
	/// </summary>
	public void SetCamera(){
		Cam = Camera.main;
		ActionCamT = Camera.main.transform;
	}
}
