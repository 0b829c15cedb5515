/*
 * Porter dog that reacts to pointer taps and to level-wide events. On start it caches its
 * components and start position, then adds a TapableDog or DragableDog component depending on the
 * level's age. While canPlay is set, a tap flips the dog, plays the drop-box animation and hands
 * it to the level controller. The goAllInPos event makes its x scale positive and, after a short
 * delay, swaps in the okAll animator.
 */
using UnityEngine;
using OBTAVEL;
using UnityEngine.EventSystems;
using DG.Tweening;

public class DogPorter : ADog, IPointerDownHandler {
    public static event Porter.Callback tapOn;

    public RuntimeAnimatorController okAll;

    [SerializeField]
    private bool isReverseState;

    public string audio;

    private void Start()
    {
        skelAnimator = gameObject.GetComponentInChildren<MeshRenderer>();
		parent = transform.parent;
        coll = gameObject.GetComponent<Collider2D>();
        canDrug = true;
        canTap = true;
        anim = gameObject.GetComponentInChildren<Animator>();
        startPosition = transform.position;
        // Age 2 gets tap control, and every other value gets drag control.
        if (Porter.LevelPortersController.Instance.GetAge() == 2)
        {
            gameObject.AddComponent<TapableDog>();
        }
        else
        {
            gameObject.AddComponent<DragableDog>();
        }
    }



    /// <summary>
    /// These pairs match OnDisable, so a disabled dog stops receiving the static events.
    /// </summary>
    private void OnEnable()
    {
        Martin.goAllInPos += OnMartinCall_goAllInPos;
        Porter.LevelPortersController.boxInGarage += On_boxInGarage;
        Porter.LevelPortersController.levelFinished += On_levelFinished;
    }

    private void OnDisable()
    {
        Martin.goAllInPos -= OnMartinCall_goAllInPos;
        Porter.LevelPortersController.boxInGarage -= On_boxInGarage;
        Porter.LevelPortersController.levelFinished -= On_levelFinished;
    }

    private void On_levelFinished()
    {
        Yooho();
    }

    private void On_boxInGarage()
    {
        EnabledDisabledCollider(false);
        anim.SetTrigger("Idle");
    }

    

    private void OnMartinCall_goAllInPos()
    {
        // Forces a positive x scale, undoing any flip from Rotate or a tap, before the Ok
        // animation plays.
        if(transform.localScale.x < 0)
            transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, 1);
        Porter.LevelPortersController.Instance.Phrase("p-79");
        anim.SetTrigger("Ok");
        // After 1.96 s, the second phrase plays, the collider returns and the animator is
        // replaced; the final false keeps this delay subject to time scale.
        DOVirtual.DelayedCall(1.96f, () => {
            Porter.LevelPortersController.Instance.Phrase("p-80");
            EnabledDisabledCollider(true);
            ChangeAnimator();
        }, false);
    }

    private void ChangeAnimator()
    {
        anim.runtimeAnimatorController = okAll;
    }


    public void RotateToTakeBoxPos(float delay)
    {
        // SetUpdate(true) runs both delays on unscaled time, so they still fire at time scale
        // zero. The collider returns 0.48 s after CatchBox is triggered.
        DOVirtual.DelayedCall(delay, () =>
        {
            anim.ResetTrigger("Idle");
            anim.SetTrigger("CatchBox");
            DOVirtual.DelayedCall(0.48f, () =>
            {
                EnabledDisabledCollider(true);
            }).SetUpdate(true);
        }).SetUpdate(true);

    }

    public void Rotate()
    {
        transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, 1);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Taps are ignored until canPlay is set by MoveInPos or the CanPlay setter. tapOn fires
        // first, so listeners such as the hint timer reset.
        if (canPlay)
        {
            if(tapOn != null)
                tapOn();
            AudioController.PlaySound("Zvyk zaleta", StreamGroup.FX);
            
            // Turning the collider off ignores repeat taps until something re-enables it.
            EnabledDisabledCollider(false);
            transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, 1);
            anim.ResetTrigger("IdleBox");
            anim.SetTrigger("DropBox");
            Porter.LevelPortersController.Instance.RotateDog(this.gameObject);
            Porter.LevelPortersController.Instance.Phrase(audio);
        }
    }

    public override void Talk(float delay)
    {
        anim.SetTrigger("Talk");
        DOVirtual.DelayedCall(delay, () =>
        {
            anim.SetTrigger("Idle");
        }).SetUpdate(true);
    }

    public override void Yooho()
    {
        anim.SetTrigger("Ok");
    }

    public override void BrokeUpBox()
    {
        anim.SetTrigger("BrokeBox");
    }

}
