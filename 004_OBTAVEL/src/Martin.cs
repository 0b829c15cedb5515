/*
 * Martin fetches boxes for the porter line. When the car arrives he walks to startPos, whistles
 * and speaks p-78, then raises goAllInPos so the controller shows the poses. Once all dogs stand,
 * and after each box reaches the garage while the level runs, he turns, takes a box and becomes
 * tappable one second later. A tap drops the box and hands it to the first porter through the
 * controller.
 */
using DG.Tweening;
using Porter;
using OBTAVEL;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Martin : ADog, IPointerDownHandler
{
    public Transform startPos;

    public static event Callback goAllInPos;
    public static event Callback tapOn;

    void Start()
    {
        skelAnimator = gameObject.GetComponentInChildren<MeshRenderer>();
        coll = gameObject.GetComponent<Collider2D>();
        anim = gameObject.GetComponentInChildren<Animator>();
        startPosition = transform.position;
    }

    
    void Update()
    {
        
    }

    void OnEnable()
    {
        CarPorter.carInPosition += On_carInPosition;
        LevelPortersController.allDogsInPos += On_allDogsInPos;
        LevelPortersController.boxInGarage += On_boxInGarage;
    }

    void OnDisable()
    {
        CarPorter.carInPosition -= On_carInPosition;
        LevelPortersController.allDogsInPos -= On_allDogsInPos;
        LevelPortersController.boxInGarage -= On_boxInGarage;
    }

    void On_boxInGarage()
    {
        if(LevelPortersController.Instance.levelFinish == false)
        {
            // Negating the x scale mirrors him; the tap handler flips him back.
            transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, 1);
            anim.SetTrigger("TakeBox");
            
            DOVirtual.DelayedCall(1, () =>
            {
                EnabledDisabledCollider(true);
            });
        }
    }

    void On_allDogsInPos()
    {
        transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, 1);
        anim.SetTrigger("TakeBox");
        
        DOVirtual.DelayedCall(1, () =>
        {
            EnabledDisabledCollider(true);
        });
    }
    
    void On_carInPosition()
    {
        DOVirtual.DelayedCall(2, () =>
        {
            anim.SetTrigger("Walk");
            MoveInPos(startPos.position);
        });
    }
    
    /// <summary>
    /// The collider goes off first so a second tap cannot drop the same box twice. The tapOn
    /// listeners restart the finger hint timer and cancel the woodpecker repeat.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        tapOn?.Invoke();
        EnabledDisabledCollider(false);
        transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, 1);
        AudioController.PlaySound("Zvyk zaleta", StreamGroup.FX);
        anim.ResetTrigger("TakeBox");
        anim.SetTrigger("DropBox");
        // The controller matches the name prefix "Martin" and passes the box to dogsList slot 0.
        LevelPortersController.Instance.RotateDog(gameObject);
    }

    /// <summary>
    /// After the 3 s linear walk: Idle; 1 s later Whisting, with the whistle sound 0.55 s in; 2 s
    /// after Whisting, the phrase and Talk; then Idle once the phrase length has passed (0 if it
    /// did not play).
    /// </summary>
    private void MoveInPos(Vector3 pos)
    {
        transform.DOMove(pos, 3f).SetEase(Ease.Linear).OnComplete(() =>
       {
           anim.SetTrigger("Idle");
           DOVirtual.DelayedCall(1f, () =>
           {
               anim.SetTrigger("Whisting");
               DOVirtual.DelayedCall(0.55f, () =>
               {
                   AudioController.PlaySound("Sobaka svistit");
               });
               DOVirtual.DelayedCall(2f, () =>
               {
                   float time = LevelPortersController.Instance.Phrase("p-78");
                    anim.SetTrigger("Talk");
                    DOVirtual.DelayedCall(time, () =>
                   {
                       anim.SetTrigger("Idle");
                    
                       // Layer -5 is the base that the controller counts up from when it layers
                       // the dogs.
                       ChangeLayer(-5);
                       goAllInPos?.Invoke();
                   });
               });
           });
       });
    }
}
