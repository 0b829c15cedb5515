/*
 * Slides a configured set of objects off screen and back with one-second DOTween moves, chosen by
 * each entry's direction. HideElements and ShowElements apply opposite fixed offsets to the
 * current position, so they are meant to alternate. Two hides in a row push an element twice as
 * far, and a call made during a running tween starts from the mid-tween position.
 */
using System;
using DG.Tweening;
using UnityEngine;

[Serializable]
public struct HiddenElement
{
    public GameObject element;
    public HideDirectionUIElement hideDirection;

    /// <summary>
    /// With no access modifier this constructor is private, so entries come from the serialized
    /// array filled in the Inspector.
    /// </summary>
    HiddenElement(GameObject _elenment, HideDirectionUIElement _hideDirection)
    {
        element = _elenment;
        hideDirection = _hideDirection;

    }
}

public class HideUIElements : MonoBehaviour
{
    public HiddenElement[] elementsTohide;

    void Start()
    {

    }

    void Update()
    {

    }

    public void HideElements()
    {
        for (int i = 0; i < elementsTohide.Length; i++)
        {
            if (elementsTohide[i].hideDirection == HideDirectionUIElement.Top)
            {                
                // Top moves an element up 4 units, Left moves it 2 units left and Right moves it 2
                // units right; ShowElements applies the reverse of each.
                elementsTohide[i].element.transform.DOMoveY(elementsTohide[i].element.transform.position.y + 4f, 1f);
            }
            if (elementsTohide[i].hideDirection == HideDirectionUIElement.Left)
            {
                elementsTohide[i].element.transform.DOMoveX(elementsTohide[i].element.transform.position.x - 2f, 1f);
            }
            if (elementsTohide[i].hideDirection == HideDirectionUIElement.Right)
            {
                elementsTohide[i].element.transform.DOMoveX(elementsTohide[i].element.transform.position.x + 2f, 1f);
            }
        }
    }   
    public void ShowElements()
    {
        for (int i = 0; i < elementsTohide.Length; i++)
        {
            if (elementsTohide[i].hideDirection == HideDirectionUIElement.Top)
            {
                elementsTohide[i].element.transform.DOMoveY(elementsTohide[i].element.transform.position.y - 4f, 1f);
            }
            if (elementsTohide[i].hideDirection == HideDirectionUIElement.Left)
            {
                elementsTohide[i].element.transform.DOMoveX(elementsTohide[i].element.transform.position.x + 2f, 1f);
            }
            if (elementsTohide[i].hideDirection == HideDirectionUIElement.Right)
            {
                elementsTohide[i].element.transform.DOMoveX(elementsTohide[i].element.transform.position.x - 2f, 1f);
            }
        }
    }
}
