/*
 * Runs a yellow obstacle car that waits on the road, shows itself when a stop is asked and later
 * drives away. Start caches the first child's mesh renderer and a child Animator. Update then
 * layers that mesh against the tagged player every frame. MoveForvard plays the move trigger,
 * waits 1.9 s, and tweens the car off to the left before removing it.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

public class CarYellow : AObsticleCar
{
    void Start()
    {
        spineObj = gameObject.transform.GetChild(0).gameObject;
        mesh = spineObj.gameObject.GetComponent<MeshRenderer>();
        player = GameObject.FindGameObjectWithTag("Player");
        animation = gameObject.GetComponentInChildren<Animator>();
        if (!MainRoadAndWorkshopController.Instance.firstRoatPlay)
        {
            ParticleOn();
        }
        else
        {
            ParticleOff();
        }
    }

    void Update()
    {
        // When the player is higher on screen than the car, the car is drawn in front (order 3);
        // at equal or lower height it goes behind (order -1).
        if(player.transform.position.y > spineObj.transform.position.y)
        {
            ChangeOrderSpineObj(3);
        }
        else if(player.transform.position.y <= spineObj.transform.position.y)
        {
            ChangeOrderSpineObj(-1);
        }
           
    }

    private void OnEnable()
    {
        MartinRoad.stopAsk += On_Martin_stopAsk;

    }
    private void OnDisable()
    {
        MartinRoad.stopAsk -= On_Martin_stopAsk;
    }

    private void On_Martin_stopAsk()
    {
        animation.SetTrigger("Show");
    }

    public override void MoveForvard()
    {
        animation = gameObject.GetComponentInChildren<Animator>();
        animation.SetTrigger("Move");
        DOVirtual.DelayedCall(1.9f, DriveAway);
    }
    
    private void ChangeOrderSpineObj(int order)
    {
        mesh.sortingOrder = order;
    }

    void DriveAway()
    {
        // Slides 30 units left over 3 s at constant speed, for example from x=5 to x=-25.
        transform.DOMoveX(transform.position.x - 30, 3).SetEase(Ease.Linear).OnComplete(() =>
        {
            Destroy();
        });
    }
}
