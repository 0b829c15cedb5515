/*
 * Drop slot for dragged dogs. When the dog held by DragableDog lands on an empty slot, it is
 * parented here, marked playable and registered with LevelPortersController under this pose's
 * index.
 */
using DG.Tweening;
using Porter;
using OBTAVEL;
using UnityEngine;
using UnityEngine.EventSystems;

public class DropDogResiver : MonoBehaviour, IDropHandler
{
    /// <summary>
    /// Non-null only while the slot has no child, so a slot that already holds a dog rejects drops.
    /// </summary>
    public GameObject itemPosition
    {
        get
        {
            if (transform.childCount < 1)
            {
                return gameObject;
            }

            return null;
        }
    }
    
    private ADog currentDog;
    public DogsPoses controller;

    private void Start()
    {
    }

    void Update()
    {
        
    }

    public void OnDrop(PointerEventData eventData)
    {
        if (itemPosition && DragableDog.itemBeginDragged)
        {
            Debug.Log("Stand");

            if (DragableDog.itemBeginDragged.gameObject.GetComponent<ADog>())
            {
                currentDog = DragableDog.itemBeginDragged.gameObject.GetComponent<ADog>();
                currentDog.SetParent(itemPosition.transform);
                currentDog.SetPosition(Vector2.zero);
                currentDog.Yooho();
                currentDog.CanPlay = true;
                currentDog.EnabledDisabledCollider(false);
                // Hides the pose's sprite now that a dog stands on it.
                controller.DeactivateSprite();
                
                // The pose index picks the dogsList slot, which sets the order in which the box is
                // passed along.
                LevelPortersController.Instance.AddDogInList(DragableDog.itemBeginDragged, controller.GetIndex());
                LevelPortersController.Instance.IncrementCountStandedDogs();
                
                // Cleared so a later drop without a new drag finds nothing to place.
                DragableDog.itemBeginDragged = null;
            }
        }
    }
    
    public void Autoplay()
    {
    }
    
    public void AudioHint()
    {
        print("ЖМИ НА ПЕНЬ");
    }
}
