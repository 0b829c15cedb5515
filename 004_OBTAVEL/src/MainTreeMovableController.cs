/*
 * Handles the felled trunk: it is dragged or tapped to the left, and its two parts are sent one at
 * a time to tagged destination points. HarvesterController's TakePlase enables tapping at age 2 or
 * dragging at age 5. MoveTrunkPart, or the end of a tap move, sends the next part.
 * LevelHarvesterController.countTrunksPartMoved counts parts delivered, and once both are in, this
 * object destroys itself. Static events announce taps, stops and each part placed.
 */
using UnityEngine;
using DG.Tweening;
using Harvester;
using UnityEngine.EventSystems;
using OBTAVEL;

public class MainTreeMovableController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler
{
    /// <summary>
    /// Exposed through Get/SetPointCenterPositionX so other code can read or move the centre marker
    /// horizontally.
    /// </summary>
    public GameObject pointCenter;
    public bool canDrug;
    public bool canTap;
    public GameObject trunkBottom;
    public GameObject trunkTop;

    /// <summary>
    /// ofsetFromCenter is the gap kept between pointer and trunk while dragging (2 after the first
    /// part is sent). ofset is how far left one tap moves the trunk (2, then 1.7; Autoplay sets 5).
    /// </summary>
    float ofsetFromCenter = 1.0f;
    float ofset = 2.0f;
    float ofset2 = 2.0f;
    int age;

    Vector3 startPos;
    Vector3 destination;

    GameObject pointTrunkDestin;
    GameObject pointTrunkDestin2;

    /// <summary>
    /// Track which part has been sent, so parts are sent in order: bottom first, then top.
    /// </summary>
    bool bottomTrunkIn;
    bool topTrunkIn;
    /// <summary>
    /// drug and tap are the age-based permissions set by TakePlase. canDrug and canTap are
    /// temporary gates, closed while a part is moving or sawing is under way.
    /// </summary>
    bool drug;
    bool tap;

    public static event Callback TrunkSetInPosition;
    public static event Callback TapOnTrunk;
    public static event Callback DrugTrunk;
    public static event Callback TrunkStopMove;
    // Start is called before the first frame update
    void Start()
    {
        age = LevelHarvesterController.Instance.GetAge();
        pointTrunkDestin = GameObject.FindGameObjectWithTag("PointTrunkDestin");
        pointTrunkDestin2 = GameObject.FindGameObjectWithTag("PointTrunkDestin2");
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame; the trunk is removed once the shared counter shows both parts
        // delivered.
        if(LevelHarvesterController.Instance.countTrunksPartMoved==2)
        {
            Destroy(this.gameObject);
        }
    }

    private void OnEnable()
    {
        HarvesterController.MoveTrunkPart += On_MoveTrunkPart;
        HarvesterController.SawingTrunk += On_SawingTrunk;
        HarvesterController.TakePlase += SetTapAndDrugPossibility;
    }

    private void OnDisable()
    {
        HarvesterController.MoveTrunkPart -= On_MoveTrunkPart;
        HarvesterController.SawingTrunk -= On_SawingTrunk;
        HarvesterController.TakePlase -= SetTapAndDrugPossibility;
    }

    void On_SawingTrunk()
    {
        canDrug = false;
    }

    /// <summary>
    /// Each call sends at most one part. After both flags are set, further calls only close the
    /// drag gate.
    /// </summary>
    private void On_MoveTrunkPart()
    {
        canDrug = false;
      
        

        if (bottomTrunkIn == false)
        {
            bottomTrunkIn = true;
            ofsetFromCenter = 2.0f;
            SetTrunkInPosition(trunkBottom);
        }
        else if (topTrunkIn == false)
        {
            topTrunkIn = true;
            SetTrunkInPosition(trunkTop);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (canDrug == true && drug == true)
        {
           
        }
    }

    /// <summary>
    /// Moves only horizontally and only while the pointer is left of the camera centre; the Lerp
    /// with factor Time.deltaTime × 10 eases the trunk toward pointer x minus ofsetFromCenter
    /// rather than snapping. After one part has moved, the threshold is one unit further left.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if (canDrug == true && drug == true)
        {
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (LevelHarvesterController.Instance.countTrunksPartMoved == 0)
            {
                if (pos.x < Camera.main.transform.position.x)
                {
                    this.transform.position = Vector3.Lerp(this.transform.position,
                    new Vector3(pos.x - ofsetFromCenter, this.transform.position.y, 0.0f), Time.deltaTime * 10);
                }
            }

            if (LevelHarvesterController.Instance.countTrunksPartMoved == 1)
            {
                if (pos.x < Camera.main.transform.position.x - 1)
                {
                    this.transform.position = Vector3.Lerp(this.transform.position,
                    new Vector3(pos.x - ofsetFromCenter, this.transform.position.y, 0.0f), Time.deltaTime * 10);
                }
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
       
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (canTap == true && tap == true)
        {
            if(TapOnTrunk!=null)
            {
                TapOnTrunk();
            }

            canTap = false;
            Vector3 destin = (new Vector3(transform.position.x - ofset, transform.position.y));
            AudioController.PlaySound("oblamivaet vetki");

            // Slides left by ofset over one second. After the first tap the gate reopens 2.67 s
            // later and a part is sent; for later taps a part is sent at once without reopening
            // the gate.
            transform.DOMoveX(destin.x, 1).OnComplete(() =>
            {
              
                if(TrunkStopMove!=null)
                {
                    TrunkStopMove();
                }

                if (LevelHarvesterController.Instance.countTrunksPartMoved == 0)
                {
                    DOVirtual.DelayedCall(2.67f, () =>
                    {
                        canTap = true;
                        On_MoveTrunkPart();
                    });

                }
                else
                {
                    On_MoveTrunkPart();
                }
                ofset = 1.7f;
            });
        }
    }

    public void Autoplay()
    {
        // Stops listening for MoveTrunkPart so autoplay alone decides when a part is sent.
        HarvesterController.MoveTrunkPart -= On_MoveTrunkPart;
        if (tap == true)
        {
            canTap = false;
            Vector3 destin = (new Vector3(transform.position.x - ofset, transform.position.y));
            transform.DOMoveX(destin.x, 2).OnComplete(() =>
            {
                canTap = true;
                On_MoveTrunkPart();
                ofset = 5.0f;
            });
        }
    }

    #region "Audio hints"
    public void AudioHint()
    {
        if (age == 2)
        {
            LevelHarvesterController.Instance.Phrase("p-40");
        }
        else
        {
            LevelHarvesterController.Instance.Phrase("p-41");
        }
    }
    #endregion

    public float GetPointCenterPositionX()
    {
        return pointCenter.transform.position.x;
    }

    public void SetPointCenterPositionX(float _x)
    {
        pointCenter.transform.position = new Vector3(_x, pointCenter.transform.position.y);
    }

    /// <summary>
    /// The destination is picked by object name, so the parts must keep the names "trunkBottom" and
    /// "trunkTop". Any other name reuses the last destination.
    /// </summary>
    private void SetTrunkInPosition( GameObject trunk)
    {
        if (trunk.gameObject.name.Equals("trunkBottom"))
        {
            destination = pointTrunkDestin.transform.position;
        }

        if (trunk.gameObject.name.Equals("trunkTop"))
        {
            destination = pointTrunkDestin2.transform.position;
        }

        trunk.transform.DOMove(destination, 0.5f).OnComplete(
           () =>
           {
               AudioController.PlaySound("brevno");
               // The counter is shared through the level controller; the Update check above
               // watches it to destroy the trunk at 2.
               LevelHarvesterController.Instance.countTrunksPartMoved++;

               if (LevelHarvesterController.Instance.countTrunksPartMoved == 1)
               {
                   LevelHarvesterController.Instance.PhraseOneTime("p-42");
               }

               // The part is destroyed on arrival and dragging is reopened for the rest of the
               // trunk.
               Destroy(trunk);
               canDrug = true;
               if (TrunkSetInPosition != null)
               {
                   TrunkSetInPosition();
               }
           });

    }

    private void SetTapAndDrugPossibility()
    {
        if(LevelHarvesterController.Instance.GetAge()==2)
        {
            canTap = tap = true;

        }

        if (LevelHarvesterController.Instance.GetAge() == 5)
        {
            canDrug = drug = true;
        
        }

    }
}
