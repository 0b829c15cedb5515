/*
 * Shows and hides the garage's car detail panel by scaling it with DOTween. ShowPanel(name)
 * cancels any pending panel call (id 1), raises tapOnCar, stops the current voice and plays the
 * car's description. After that clip's length plus one second, it checks that the carousel still
 * centres a car whose grandchild object has the same name. Only then does it play p-119 and toggle
 * the panel scale. GoPlay and Exit hide the panel and share tapOnButton, so only one runs until
 * the hide tween completes. A scroll start also hides the panel.
 */
using UnityEngine;
using DG.Tweening;
using System;
using Garage;
using OBTAVEL.Audio;
public class PanelGarage : MonoBehaviour
{
    string nameCar;
    public GameObject panel;
	bool tapOnButton;
    public DG.Tweening.Ease easing = DG.Tweening.Ease.InOutElastic;

    public static event Callback tapOnCar; 
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

	void OnEnable (){
        ScrollingGarage.startScroll += On_startScroll;
	}
	void OnDisable (){
        ScrollingGarage.startScroll -= On_startScroll;
    }

    void On_startScroll(){
        ShowPanel(false);
    }

    public void ShowPanel(string name){

        // Killing id 1 first means a second tap before the delay ends replaces the first tap's
        // pending check.
        StopTween();

        if(tapOnCar != null){
            tapOnCar();
        };

		StopPlayPhrase();
        nameCar = name;

		float delay = 0f;
        if (name != string.Empty)
        {
            StopPlayPhrase();

            // Example: a 4 s clip gives a 5 s delay. An empty name gives 0, and the delayed call
            // then finds the name checks false.
            delay = CheckPhraseAndPlay(name);
            delay = delay + 1f;
        };

	        DOVirtual.DelayedCall(delay, () =>
	        {

                string name_in_garage = 
					ScrollingGarage.Instance.
					currentCar.transform.GetChild(0).transform.GetChild(0).gameObject.name;

                if (name != string.Empty && (name_in_garage.Equals(name)))
                {
					Phrase("p-119");
                };

                if ((name != string.Empty) && (name_in_garage.Equals(name)))
                {
                float scale = panel.gameObject.GetComponent<RectTransform>().localScale.x;
                // A scale of 1 or more shrinks to 0, below 1 grows to 1. A tween still running is
                // read mid-way, so a scale of 0.6 grows back to 1.
                if (scale >= 1f)
                {
                    panel.transform.DOScale((0), 1f).SetEase(easing);
                }
                else if (scale < 1f)
                {
                    panel.transform.DOScale((1), 1f).SetEase(easing);
                };

                };
	        },true).SetId(1);

    }

    public static bool canShow = true;

    public void ShowPanel(bool show){

        // tapOnButton is cleared only when this tween completes, including after a
        // scroll-triggered hide.
        panel.transform.DOScale((show == true ? 1 : 0), 1f).SetEase(easing).OnComplete(()=>
        {
            tapOnButton = false;
        });

    }

    public void GoPlay(){
        if (!tapOnButton)
        {
            tapOnButton = true;

            ShowPanel(false);
           
            // Uses the name stored by the last ShowPanel call, which may be empty.
            GoToSceneGarage.OnButtonCLick(nameCar);
        };
    }

    public void Exit(){

        if (!tapOnButton)
        {
            tapOnButton = true;
            ShowPanel(false);
        };
    }

	public float Phrase(string phrase)
	{

		AudioClip audioClip = OBTAVEL.LocalizationManager.GetSound(phrase);

		if (audioClip != null)
		{

			// Returns 0 when the clip is missing or already playing, which leaves ShowPanel with a
			// delay of just 1 s.
			if (AudioControllerBase.IsSoundPlaying(phrase))
			{
			}
			else
			{
				float clipLength = audioClip.length;

				OBTAVEL.AudioController.PlaySound(phrase,
					OBTAVEL.StreamGroup.VOICE);

				return clipLength;
			};
		};

		return 0;
	}

	private float CheckPhraseAndPlay(string name)
	{

		float delay = 0f;

		switch (name)
		{

			case "Welding":

				delay = Phrase ("p-125");

				break;

			case "Porter":

				delay = Phrase ("p-124");

				break;

			case "Excavator":

				delay = Phrase ("p-127");

				break;

			case "Garbage":
				delay = Phrase ("p-126");
				
				break;

			case "Harvester":
				
				delay = Phrase ("p-123");

				break;

			case "Cran":
				delay = Phrase ("p-122");

				break;

			default: break;
		}

		return delay;
	}


	private void StopPlayPhrase()
	{
		OBTAVEL.AudioController.GetGroup(OBTAVEL.StreamGroup.VOICE).Release();
	}

	private void StopTween(){
		DOTween.Kill(1, false);
	}
}
