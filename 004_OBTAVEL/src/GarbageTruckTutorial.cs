/*
 * A tutorial truck that never fills: a Ground load sends it to posDestination, then it raises
 * carMovedOut and destroys itself. Stop raises stopCarTutorial, which enables the drop button and
 * shows the second hint.
 */
using DG.Tweening;
using UnityEngine;
using OBTAVEL;

public class GarbageTruckTutorial : GarbageTruckExcavatorsControllerPartTwo
{
    public static event Excavators.Callback stopCarTutorial;
    public static event Excavators.Callback carMovedOut;
    public override void Stop()
    {
        StopTween();
        animation.SetTrigger("Idle");

        if (stopCarTutorial != null)
            stopCarTutorial();
    }


    public override void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("Ground"))
        {
            AudioController.PlaySound("Vusipaet zemly", StreamGroup.FX,1, false);
            print("YES!!!!!!!");
            Destroy(collision.gameObject);
            animation.SetTrigger("Move");
            Move();
        }
    }
    public override void Move()
    {

        // Duration is distance over speed, giving constant speed: 10 units at moveSpeed 5 take 2
        // s.
        transform.DOMove(posDestination.position,
            Vector3.Distance(transform.position, 
            posDestination.position) / moveSpeed).SetEase(Ease.Linear).
            OnComplete(()=> 
          {

              if (carMovedOut != null)
                  carMovedOut();
              Destroy(gameObject);
          }).SetId(1);
    }
}
