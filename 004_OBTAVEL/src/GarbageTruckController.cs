/*
 * Drives a truck that collects dropped branches. Each drop from HarvesterController raises a fill
 * indicator and shows body sprites by fill band, and after enough taps the truck drives 10 units
 * right, out of play. Events from other controllers move it in or out with 2-second x tweens, and
 * on arrival it raises static events and plays voice phrases. Tapping the truck raises
 * TapOnGarbage and turns its collider off until the next TakeBranches event. Start must run before
 * any handler, since it sets the fill step and both positions.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using Harvester;
using DG.Tweening;

public class GarbageTruckController : MonoBehaviour, IPointerDownHandler {

    public SpriteRenderer[] sprites0group;
    public SpriteRenderer[] sprites1group;
    public SpriteRenderer[] sprites2group;
    public Animator animation;
    public Image indicator;
    /// <summary>
    /// These events are static, so subscribers hear every truck instance.
    /// </summary>
    public static event Callback StandInPositionOutPlay;
    public static event Callback StandInPositionInPlay;
    public static event Callback ActivateSeedling;
    public static event Callback TapOnGarbage;

    Collider2D coll;
    float inkrementStepFilled;
    Transform transf;
    Vector3 positionInPlay;
    Vector3 positionOutPlay;
    int numberOfFillings;
    int age;


    void Start ()
    {
        this.coll = gameObject.GetComponent<Collider2D>();

        this.age = LevelHarvesterController.Instance.GetAge();
        if (this.age == 2)
        {
            // Age 2 fills the indicator in five steps of 0.2; other ages fill in ten steps of 0.1.
            this.inkrementStepFilled = 0.2f;
        }
        else
            this.inkrementStepFilled = 0.1f;

        this.transf = gameObject.GetComponent<Transform>();
        this.positionInPlay = transf.localPosition;
        // The starting local position is the in-play spot, and the out-of-play spot is 10 units to
        // its right.
        this.positionOutPlay = new Vector3(transf.localPosition.x + 10, transf.localPosition.y);
    }
	

	void Update ()
    {
	}
    private void OnEnable()
    {
        // Subscribed in OnEnable and removed in OnDisable, so a disabled truck reacts to none of
        // these static events.
        TimberCarierController.MustGoGarbageTruck += On_StandInPositionInPlay;
        LevelHarvesterController.DemonstrateFinished += OnStartPosition;
        LevelHarvesterController.LevelFinished += On_LevelFinished;

        HarvesterController.TakeBranches +=  On_TakeBranches;
        HarvesterController.DropBranches += On_DropAllBranch;
    }
    private void OnDisable()
    {
        TimberCarierController.MustGoGarbageTruck -= On_StandInPositionInPlay;
        LevelHarvesterController.DemonstrateFinished -= OnStartPosition;
        LevelHarvesterController.LevelFinished -= On_LevelFinished;

        HarvesterController.TakeBranches -= On_TakeBranches;
        HarvesterController.DropBranches -= On_DropAllBranch;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (TapOnGarbage != null)
            TapOnGarbage();
        // On_TakeBranches turns the collider back on.
        EnableDisableColl(false);
    }

    void On_TakeBranches()
    {
        EnableDisableColl(true);
    }

    void On_StandInPositionInPlay()
    {
        this.animation.SetTrigger("MooveBack");
        Move(positionInPlay, false);
    }
        

    void On_DropAllBranch()
    {
        FillIndicator();
        FillBody();
        // The truck leaves only once branches were tapped more than once, after a 1 s delay, and
        // raises ActivateSeedling on the way.
        if (LevelHarvesterController.Instance.countTapOnBranches > 1)
        {
            DOVirtual.DelayedCall(1f, () => {
                this.animation.SetTrigger("Moove");
                if (ActivateSeedling != null) ActivateSeedling();
                this.animation.SetTrigger("Moove");
                Move(positionOutPlay, true);
            });
        }
    }

    void OnStartPosition()
    { 
        this.animation.SetTrigger("Moove");
        this.transf.DOLocalMoveX(positionOutPlay.x, 2.0f).OnComplete(() =>
        {
            this.animation.SetTrigger("Idle");
        });

    }

    void On_LevelFinished()
    {
        this.animation.SetTrigger("MooveBack");
        this.transf.DOLocalMoveX(positionInPlay.x, 2.0f).OnComplete(() =>
        {
            this.animation.SetTrigger("Idle");
        });
    }

    void Move(Vector3 pos, bool moveInOutPos)
    {
        this.transf.DOLocalMoveX(pos.x, 2.0f).OnComplete(() => {
            this.animation.SetTrigger("Idle");
            // moveInOutPos false means arrival at the in-play spot. Phrases play only if the
            // matching event has subscribers.
            if(StandInPositionInPlay != null && !moveInOutPos)
            {
               StandInPositionInPlay();
               float time = LevelHarvesterController.Instance.PhraseOneTime("p-43");
                // The returned phrase time plus 0.7 s delays the follow-up phrase.
                time += 0.7f;
                DOVirtual.DelayedCall(time,() =>
                    {
                         LevelHarvesterController.Instance.PhraseOneTime("p-44");
                    });
            }

            else if (StandInPositionOutPlay != null && moveInOutPos)
            {
                StandInPositionOutPlay();
                float time = LevelHarvesterController.Instance.PhraseOneTime("p-46");
                time += 0.7f;
                DOVirtual.DelayedCall(time, () =>
                    {
                        // Ages other than 5 and 2 get no follow-up phrase.
                        if (age == 5)
                            LevelHarvesterController.Instance.PhraseOneTime("p-133");
                        if (age == 2)
                            LevelHarvesterController.Instance.PhraseOneTime("p-47");
                    });
            }
        });
    }

    void FillBody()
    {
        // A fill of 0.5 shows group 0, 0.7 shows group 1 and 0.9 shows group 2; below 0.4 or at a
        // full 1 nothing changes. Groups are never hidden here, so earlier ones stay visible.
        if (indicator.fillAmount >= 0.4f && indicator.fillAmount < 0.6f)
            ActivateSprites0_Group();
       else if (indicator.fillAmount >= 0.6f && indicator.fillAmount < 0.8f)
            ActivateSprites1_Group();
        else if (indicator.fillAmount >= 0.8f && indicator.fillAmount < 1f)
            ActivateSprites2_Group();
    }
    void ActivateSprites0_Group()
    {
        foreach (SpriteRenderer p in sprites0group)
        {
            // Each sprite is enabled and scaled to 1 over 0.2 s.
            p.gameObject.GetComponent<SpriteRenderer>().enabled = true;
            p.transform.DOScale(1f, 0.2f);
        }
    }
    void ActivateSprites1_Group()
    {
        foreach (SpriteRenderer p in sprites1group)
        {
            p.gameObject.GetComponent<SpriteRenderer>().enabled = true;
            p.transform.DOScale(1f, 0.2f);
        }
    }
    void ActivateSprites2_Group()
    {
        foreach (SpriteRenderer p in sprites2group)
        {
            p.gameObject.GetComponent<SpriteRenderer>().enabled = true;
            p.transform.DOScale(1f, 0.2f);
        }
    }


    void FillIndicator()
    {
        // For age 5 this phrase plays on a drop made before any branch tap was counted.
        if (age == 5 && LevelHarvesterController.Instance.countTapOnBranches == 0) LevelHarvesterController.Instance.PhraseOneTime("p-42");

        if (indicator.fillAmount < 1f)
            indicator.fillAmount += inkrementStepFilled;

        if (indicator.fillAmount >= 1f)
        {
            // Clamps any float overshoot so the fill never exceeds 1.
            indicator.fillAmount = 1f;
        }
    }

    void EnableDisableColl(bool check)
    {
        if (check)
            coll.enabled = true;
        else
            this.coll.enabled = false;
    }

    public void Aduoplay()
    {
    }
    public void AudioHint()
    {
        // Plays the hint through Phrase rather than PhraseOneTime.
        LevelHarvesterController.Instance.Phrase("p-45");
    }
}
