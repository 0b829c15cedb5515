/*
 * When a Ground object enters its trigger, the second-part truck plays a sound, snaps its load
 * sprite to scale 3 over 0.2 s, raises GroundInGarbage so the level advances the gauge, and
 * destroys the ground.
 */
using DG.Tweening;
using UnityEngine;
using OBTAVEL;

public class GarbageTruckExcavatorsControllerPartTwo : ACarExcavators, IMovable
{
    public GameObject sprite;
    private int scale;

    public static event Excavators.Callback GroundInGarbage;
    public virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("Ground"))
        {
            AudioController.PlaySound("Vusipaet zemly", StreamGroup.FX, 1, false);
            FillByGround();
            if (GroundInGarbage != null)
                GroundInGarbage();
            print("YES!!!!!!!");


            Destroy(collision.gameObject);
        }
    }
    void FillByGround()
    {
        sprite.transform.DOScale(3, 0.2f);
    }

}
