/*
 * Lets a dog be dragged onto a pose while its ADog allows dragging. Drag start stores the dog in a
 * static field that DropDogResiver reads, the dog follows the pointer, and drag end checks whether
 * a receiver reparented it.
 */
using DG.Tweening;
using OBTAVEL;
using UnityEngine;
using UnityEngine.EventSystems;

public class DragableDog : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public static GameObject itemBeginDragged;
    private ADog currentDog;
    private Transform startParent;

    void Awake()
    {
        
    }
    
    public void OnBeginDrag(PointerEventData eventData)
    {
        itemBeginDragged = gameObject;
        currentDog = itemBeginDragged.gameObject.GetComponent<ADog>();

        if (currentDog.GetDrugPossibility())
        {
            currentDog.EnabledDisabledCollider(false);
            // The parent is saved so drag end can tell whether a receiver took the dog.
            startParent = currentDog.GetParent();
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (currentDog.GetDrugPossibility())
        {
            Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Moves a tenth of the way toward the pointer on each drag event, which smooths the
            // motion; z is held at 0.
            transform.position = Vector3.Lerp(transform.position, new Vector3(position.x, position.y, 0), 0.1f);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (currentDog.GetDrugPossibility())
        {
            // Unity's input module runs OnDrop before OnEndDrag, so a changed parent means the
            // drop was accepted. The dog is then locked against further drags.
            if (currentDog.GetParent() == startParent)
            {
                currentDog.MoveBack();
            }
            else
            {
                AudioController.PlaySound("Rabochix na mesto");
                currentDog.Yooho();
                currentDog.SetDrugPossibility(false);
            }
        }
    }
    
    public void AudioHint()
    {
        print("ТЯНИ САЖАНЕЦ");
    }
}
