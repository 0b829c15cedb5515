/*
 * Animates the Martin character on the road and announces story beats through static events. Each
 * time it is enabled it reads firstRoatPlay. Normally it walks to the road controller's
 * GottenCarPos, speaks p-67, raises stopAsk, waits 3 s, speaks p-71 and raises goGame. On the
 * first road play it appears at (-3, -2); after 2 s it says "Ok" and raises sayOk, then 2 s later
 * walks back to backDestination, raises backStand and hides itself.
 */
using UnityEngine;
using DG.Tweening;

public class MartinRoad : MonoBehaviour
{
    public Transform destination;
	public Transform backDestination;
	
	public static event RoadLevel.CallBack stopAsk;
	public static event RoadLevel.CallBack goGame;
	public static event RoadLevel.CallBack backStand;
	public static event RoadLevel.CallBack sayOk;
	
	private Animator anim;
	
	// Start is called before the first frame update
    void Start()
    {
	}

	void OnEnable()
	{
		anim = gameObject.GetComponentInChildren<Animator>();
		if(!MainRoadAndWorkshopController.Instance.firstRoatPlay){
			Move(RoadLevel.LevelRoadController.Instance.GottenCarPos);
		}else{
			transform.position = new Vector3(-3.0f,-2.0f,0.0f);
			DOVirtual.DelayedCall(2.0f, ()=> {
				anim.SetTrigger("Ok");
				if (sayOk != null){
					sayOk();
				}
				DOVirtual.DelayedCall(2.0f, ()=> {				
					// Negating the x scale mirrors the character to face the way back, and
					// MoveBack negates it again on arrival so the next OnEnable starts facing the
					// original way.
					transform.localScale = new Vector3(-transform.localScale.x,transform.localScale.y,1);
					MoveBack(backDestination);});
			});
			
		}
	}
	// Update is called once per frame
    void Update()
    {
        
    }
	
	void MoveBack(Transform _destination)
	{
		anim.SetTrigger("Walk");
		transform.DOMove(_destination.position, 2).SetEase(Ease.InOutQuad).OnComplete(() => {
			if (backStand != null){
					backStand ();
				}
			transform.localScale = new Vector3(-transform.localScale.x,transform.localScale.y,1);
			Deactivate();
			});
	}

	void Move(Transform _destination)
	{
		anim.SetTrigger("Walk");
		transform.DOMove(_destination.position, 3).SetEase(Ease.InOutQuad).OnComplete(() => {
			var timePhrase67 = RoadLevel.LevelRoadController.Instance.Phrase("p-67");
			anim.SetTrigger("Talk");
			// Each spoken phrase's returned length sets how long the talk animation lasts before
			// the next beat.
			DOVirtual.DelayedCall(timePhrase67, () => {
				anim.SetTrigger("Idle");
				if (stopAsk != null){
					stopAsk ();
				}
				DOVirtual.DelayedCall(3.0f, () => {
					var timePhrase71 = RoadLevel.LevelRoadController.Instance.Phrase("p-71");
					anim.SetTrigger("Talk");
					DOVirtual.DelayedCall(timePhrase71, () => {
						anim.SetTrigger("Idle");
						if (goGame != null){
							goGame ();
						}
					});					
				});
				
			});
			
			});
	}
	
	private void Deactivate() {
		gameObject.SetActive(false);
	}
	
	
}
