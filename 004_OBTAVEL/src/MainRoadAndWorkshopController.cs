/*
 * Holds car and road state that survives scene loads, as a singleton reached through Instance. The
 * first instance to Awake keeps its GameObject across loads, and later ones destroy only their own
 * component. Road objects read firstRoatPlay to choose between normal and first-play behaviour.
 * Phrase plays a localized voice clip and returns its length for use as a delay.
 */
using UnityEngine;
using OBTAVEL.Audio;
using OBTAVEL;

public class MainRoadAndWorkshopController : MonoBehaviour
{
    
	private static MainRoadAndWorkshopController instance;
	[HideInInspector] public Transform mainCarosition;
	[HideInInspector] public Vector3 carPosition;
	[HideInInspector] public string carColour;
	[HideInInspector] public float time;
	[HideInInspector] public bool firstRoatPlay;
	[HideInInspector] public string carColourCollision;
	[HideInInspector] private int countWorkshop;
	[HideInInspector] private int countBrokenMotor;
	


    public static MainRoadAndWorkshopController Instance
    {
		get
        {
            return instance;
        }
    }
	
	[HideInInspector]
    public int CountWorkshop
    {
        get
        {
            return countWorkshop;
        }
        set
        {
            // The test uses the old value: 0, 1 and 2 are stored in turn, but once the count is 2,
            // the next set stores 0 whatever value is given.
            if(countWorkshop<2){
                countWorkshop = value;
            }else{
                countWorkshop = 0;
            }
        }
    }
	
	[HideInInspector]
    public int CountBrokenMotor
    {
        get
        {
            return countBrokenMotor;
        }
        set
        {
            // From 5 or more, any assignment stores 0 instead.
            if(countBrokenMotor<5){
                countBrokenMotor = value;
            }else{
                countBrokenMotor = 0;
            }
        }
    }
	
	private void Awake ()
	{
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
		}
		else DestroyImmediate (this);
	}

	/// <summary>
	/// Returns 0 when there is no clip or the same phrase is already playing, so callers waiting on
	/// the result do not pause.
	/// </summary>
	public float Phrase(string phrase) {
		AudioClip phraseClip = LocalizationManager.GetSound(phrase);
		if (phraseClip != null && !OBTAVEL.Audio.AudioControllerBase.IsSoundPlaying(phrase)) {
			float clipLength = phraseClip.length;
			AudioController.PlaySound(phrase, StreamGroup.VOICE, 1, false);
			return clipLength;
		}
		return 0;
	}
	
	/// <summary>
	/// The two counters are left untouched.
	/// </summary>
	public void ResetController(){
		mainCarosition = null;
		carPosition = Vector3.zero;
		carColour = string.Empty;
		time = 0;
		firstRoatPlay = false;
		carColourCollision = string.Empty;
	}
}
