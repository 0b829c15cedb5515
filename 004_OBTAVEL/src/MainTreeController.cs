/*
 * Lets the player select a standing tree for sawing and replaces that tree with a stump prefab
 * once the first sawing finishes. A tap records the tree in LevelHarvesterController.tappedTree
 * and raises OnTreeDown with the Saw button type. When HarvesterController raises Sawing1Finish,
 * only the tree whose object matches tappedTree spawns a stump at its own position and destroys
 * itself. The rule for accepting a tap depends on the level age.
 */
using UnityEngine;
using OBTAVEL;
using DG.Tweening;
using UnityEngine.EventSystems;
using Harvester;


public class MainTreeController : MonoBehaviour, IPointerDownHandler
{
    public GameObject stumpPrefab;

    public static event CallbackParam OnTreeDown;

    /// <summary>
    /// Per-tree latch used at age 5: set in Start, and nothing here sets it back to true.
    /// </summary>
    private bool canTap;

    // Start is called before the first frame update
    void Start()
    {
        canTap = true;
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Subscribes to the HarvesterController events, and OnDisable or OnDestroy remove the
    /// subscriptions. The event is static, so each tree must unsubscribe or a destroyed tree would
    /// stay in the list.
    /// </summary>
    private void OnEnable()
    {
        SubscribeInEvent();
    }

    private void OnDisable()
    {
        UnSubscribeInEvent();
    }

    private void OnDestroy()
    {
        UnSubscribeInEvent();
    }
    private void On_Sawing1Finish()
    {
        // Sawing1Finish reaches every subscribed tree, so this check makes sure only the tapped
        // one turns into a stump.
        if(this.gameObject== LevelHarvesterController.Instance.tappedTree)
        {
             GameObject stump = Instantiate(stumpPrefab);
            stump.transform.position = this.gameObject.transform.position;
            LevelHarvesterController.Instance.currentStump = stump;
            Destroy(this.gameObject);
        }
    }

    private void On_SawInTree()
    {
        LevelHarvesterController.Instance.Phrase("p-40");
    }

 
    
    

    public void SubscribeInEvent()
    {
        HarvesterController.Sawing1Finish += On_Sawing1Finish;
        HarvesterController.SawInTree += On_SawInTree;
    }

    public void UnSubscribeInEvent()
    {
        HarvesterController.Sawing1Finish -= On_Sawing1Finish;
        HarvesterController.SawInTree -= On_SawInTree;
    }

    public void OnPointerDown(PointerEventData eventData)
    {

        // At age 5, each tree can be tapped once and only while the harvester is in range of it.
        // At other ages, one shared flag on the level controller allows a single tap across all
        // trees until something resets it.
        if (LevelHarvesterController.Instance.GetAge() == 5)
        {
            Debug.Log("Can TAP " + canTap);
            if (canTap == true && LevelHarvesterController.Instance.Harvester.IsInDiapazon(gameObject.transform))
            {
                canTap = false;
                LevelHarvesterController.Instance.tappedTree = this.gameObject;
                if (OnTreeDown != null)
                {
                    OnTreeDown(LevelHarvesterButtonType.Saw);
                }
            }
        }
        else
        {
            if (LevelHarvesterController.Instance.canTapOnTreeFor2Plus == true)
            {
                LevelHarvesterController.Instance.canTapOnTreeFor2Plus = false;
                LevelHarvesterController.Instance.tappedTree = this.gameObject;
                if (OnTreeDown != null)
                {
                    OnTreeDown(LevelHarvesterButtonType.Saw);
                }
            }
        }

    }
}
