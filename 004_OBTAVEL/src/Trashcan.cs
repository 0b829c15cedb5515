/*
 * Slides the object linearly to one of two marker transforms set in the Inspector; speed is the
 * tween's duration in seconds, not a rate.
 */
using UnityEngine;
using DG.Tweening;

public class Trashcan : MonoBehaviour
{
    [SerializeField]
    private Transform VisiblePosition;

    [SerializeField]
    private Transform InvisiblePosition;

    public float speed;


    public void ShowTrashcan()
    {
        transform.DOMove(VisiblePosition.position, speed).SetEase(Ease.Linear);
    }


    public void HideTrashcan()
    {
        transform.DOMove(InvisiblePosition.position, speed).SetEase(Ease.Linear);
    }

}
