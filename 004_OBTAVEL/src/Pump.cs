using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Pump : MonoBehaviour, IPointerDownHandler
{

	Animator animation;

	public static event RoadLevel.CallBack PumpedUp;
	public static event RoadLevel.CallBack PumpedPush;

	int pushingCount;

	// Start is called before the first frame update
	void Start()
	{
		animation = gameObject.GetComponent<Animator>();
	}

	// Update is called once per frame
	void Update()
	{

	}


	/// <summary>
	/// Each press notifies PumpedPush. The fourth press raises PumpedUp, but only when someone
	/// listens; with no listener the count keeps growing.
	/// </summary>
	public void OnPointerDown(PointerEventData eventData) {
		if (PumpedPush != null){
			PumpedPush();
		}
		animation.SetTrigger("Play");
		pushingCount++;
		if(pushingCount>3){
			if (PumpedUp != null){
				pushingCount = 0;
				PumpedUp();
			}
		}
	}
}
