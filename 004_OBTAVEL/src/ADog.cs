/*
 * Base class for the level's dogs, holding the collider, animator, renderer and drag/tap flags
 * that a subclass fills in on start. It moves the dog with DOTween: MoveInPos sends it to a pose
 * spot and, on arrival, registers it with the level controller and makes it playable, while
 * MoveBack returns it to its saved start.
 */
using UnityEngine;
using OBTAVEL;
using DG.Tweening;

public class ADog : MonoBehaviour {
    /// <summary>
    /// Its sortingOrder is what ChangeLayer sets; the subclass assigns it.
    /// </summary>
    protected MeshRenderer skelAnimator;

    protected bool canPlay;
    public bool CanPlay
    {
        get
        {
            return canPlay;
        }

        set
        {
            canPlay = value;
        }
    }

    protected Collider2D coll;
    protected bool canDrug;
    protected bool canTap;
    protected Animator anim;

    protected Transform parent;

    /// <summary>
    /// World position that MoveBack tweens back to, recorded by the subclass on start.
    /// </summary>
    protected Vector3 startPosition;

    public void SetDrugPossibility(bool _canDrug)
    {
        canDrug = _canDrug;
    }

    public bool GetDrugPossibility()
    {
        return canDrug;
    }

    public void SetTapPossibility(bool _canTap)
    {
        canTap = _canTap;
    }

    public bool GetTapPossibility()
    {
        return canTap;
    }

    public void EnabledDisabledCollider(bool enable)
    {
        if (enable)
        {
            coll.enabled = true;
        }
        else
        {
            coll.enabled = false;
        }
    }

    /// <summary>
    /// Reads the live transform parent, not the cached parent field.
    /// </summary>
    public Transform GetParent()
    {
        return transform.parent;
    }

    public void SetParent(Transform _parent)
    {
        transform.SetParent(_parent);
    }

    public void SetPosition(Vector3 pos)
    {
        transform.localPosition = pos;
    }

    /// <summary>
    /// The collider turns back on only when the one-second tween completes, so the dog can't be
    /// grabbed mid-flight.
    /// </summary>
    public void MoveBack()
    {
        transform.DOMove(startPosition, 1).OnComplete(() =>
        {
            EnabledDisabledCollider(true);
        });
    }

    public void ChangeLayer(int layer)
    {
        skelAnimator.sortingOrder = layer;
    }

    
    /// <summary>
    /// Dog Phrases
    /// </summary>
    public virtual void Talk(float delay)
    {

    }

    public virtual void Yooho()
    {

    }

    public virtual void BrokeUpBox()
    {

    }

    /// <summary>
    /// pos must carry a DogsPoses component; on arrival the dog is listed under that pose's index,
    /// made playable, and its collider and tag are cleared.
    /// </summary>
    public void MoveInPos(GameObject pos)
    {
        DogsPoses dPos = pos.GetComponent<DogsPoses>();
        transform.DOMove(pos.transform.position, 1).OnComplete(() => {
            AudioController.PlaySound("Rabochix na mesto", StreamGroup.FX);
            dPos.DeactivateSprite();
            Porter.LevelPortersController.Instance.AddDogInList(gameObject, dPos.GetIndex());
            Porter.LevelPortersController.Instance.IncrementCountStandedDogs();
            Yooho();
            canPlay = true;
            EnabledDisabledCollider(false);
            this.gameObject.tag = "Untagged"; } );

    }
}
