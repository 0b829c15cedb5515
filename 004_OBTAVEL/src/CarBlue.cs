/*
 * An obstacle car that is drawn in front of or behind the Player and drives off on request. Start
 * caches the child MeshRenderer, the Player and the child Animator, and turns particles on only
 * outside the first road play. While enabled it plays "Show" when MartinRoad raises stopAsk.
 * MoveForvard plays "Move", waits 1.9 s, slides 30 units left over 3 s, then calls the inherited
 * Destroy.
 */
using UnityEngine;
using DG.Tweening;

public class CarBlue : AObsticleCar {

    // Start is called before the first frame update
    void Start()
    {
        spineObj = transform.GetChild(0).gameObject;
        mesh = spineObj.gameObject.GetComponent<MeshRenderer>();
        player = GameObject.FindGameObjectWithTag("Player");
        animation = gameObject.GetComponentInChildren<Animator>();
        if(!MainRoadAndWorkshopController.Instance.firstRoatPlay){
            ParticleOn();
        }else{
            ParticleOff();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Example: with the Player at y 1.0 and the car at y 0.5 the order is 3; an equal or lower
        // Player y gives -1.
        if(player.transform.position.y > spineObj.transform.position.y){
            ChangeOrderSpineObj(3);
        }else if(player.transform.position.y <= spineObj.transform.position.y){
            ChangeOrderSpineObj(-1);
        }
    }

    void OnEnable() {
        MartinRoad.stopAsk += On_Martin_stopAsk;
    }

	void OnDisable() {
		MartinRoad.stopAsk -= On_Martin_stopAsk;
	}
  
    private void On_Martin_stopAsk(){
        animation.SetTrigger("Show");
    }

    public override void MoveForvard(){
        animation = gameObject.GetComponentInChildren<Animator>();
        animation.SetTrigger("Move");
        
        DOVirtual.DelayedCall(1.9f, ()=>
        {
            transform.DOMoveX(transform.position.x - 30,3).SetEase(Ease.InOutQuad).OnComplete(() => {Destroy();});
        });
    }
    
    void ChangeOrderSpineObj(int order){
    mesh.sortingOrder = order;
    }


}
