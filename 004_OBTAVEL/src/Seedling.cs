/*
 * Implements IObject for a seedling, and at start adds the input component that suits the level
 * age: DragableObject at 5, TapableObject at 2. It holds the flags the input and drop components
 * query (can drag, can tap, stay) and controls its own collider.
 * GarbageTruckController.ActivateSeedling turns the collider on, and
 * DropObjectResiver.ProcessFinished turns it off until the seedling is planted and unsubscribes.
 */
using UnityEngine;
using DG.Tweening;
using OBTAVEL;
using Harvester;

public class Seedling : MonoBehaviour, IObject
{
    public GameObject stump;
    public bool stay;
    private Collider2D coll;
    /// <summary>
    /// Tap and drag permissions start open; the input components and DropObjectResiver close them
    /// as the seedling is picked and planted.
    /// </summary>
    private bool canTab = true;
    private bool canDrag = true;
    public static event Callback TapOnSeedling;

    void Start()
    {
        coll = this.gameObject.GetComponent<Collider2D>();
        if(LevelHarvesterController.Instance.GetAge()==5)
        {
            this.gameObject.AddComponent<DragableObject>();
        }

        if (LevelHarvesterController.Instance.GetAge() == 2)
        {
            this.gameObject.AddComponent<TapableObject>();
        }
    }

    void Update()
    {
    }

    private void OnEnable()
    {
        GarbageTruckController.ActivateSeedling += ColliderOn;
        DropObjectResiver.ProcessFinished += ColliderOff;
    }

    private void OnDisable()
    {
        GarbageTruckController.ActivateSeedling -= ColliderOn;
        DropObjectResiver.ProcessFinished -= ColliderOff;
    }

    public void SetDragPossibility(bool value)
    {
        canDrag = value;
    }

    public void SetTapPossibility(bool value)
    {
        canTab = value;
    }

    public bool IsCanTap()
    {
        return canTab;
    }

    public bool IsStay()
    {
        return stay;
    }

    public bool IsCanDrag()
    {
        return canDrag;
    }

    public void SetLayer(int layer)
    {
        this.gameObject.layer = layer;
    }

    /// <summary>
    /// The returned 1 matches the tween length and is used by DropObjectResiver as the delay before
    /// finishing placement; change both together.
    /// </summary>
    public float MoveToDestination(Vector3 destin)
    {
        transform.DOMove(destin, 1).OnComplete(() =>
        {
            ShowSeedlingStump();
        });
        return 1f;
    }

    public void ShowSeedlingStump()
    {
    }

    public void SetSortingSpriteOrder(int index)
    {
        this.gameObject.GetComponent<SpriteRenderer>().sortingOrder = index;
    }

    public void ColliderOn()
    {
        coll.enabled = true;
    }

    public void ColliderOff()
    {
        coll.enabled = false;
    }

    /// <summary>
    /// Once planted, the seedling stops reacting to ProcessFinished, so later plantings no longer
    /// turn its collider off.
    /// </summary>
    public void UnsubscribeEvent()
    {
        DropObjectResiver.ProcessFinished-= ColliderOff;
    }

    public void SetStay(bool value)
    {
        stay = value;
    }

    public bool GetStay()
    {
        return stay;
    }

    public void TapOn()
    {
        if (TapOnSeedling != null)
        {
            TapOnSeedling();
        }

        LevelHarvesterController.Instance.PhraseOneTime("p-132");
        // Turns off colliders on every object tagged Seedling, including this one, so no other
        // seedling can be picked while this one waits for a stump. Planted seedlings are untagged
        // by ChangeTag, so this search skips them.
        GameObject[] seedlings = GameObject.FindGameObjectsWithTag("Seedling");
        foreach (GameObject seedling in seedlings)
        {
            seedling.gameObject.GetComponent<Seedling>().ColliderOff();
        }
    }

    public void ChangeTag()
    {
        this.gameObject.tag = "Untagged";
    }
}
