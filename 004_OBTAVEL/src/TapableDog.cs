/*
 * A tap alternative to dragging. A tap on a dog whose ADog allows taps raises tapOn, which
 * advances the finger hint step. The dog is then sent to the first free pose and its taps are
 * disabled.
 */
using DG.Tweening;
using Porter;
using OBTAVEL;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.EventSystems;

public class TapableDog : MonoBehaviour, IPointerDownHandler
{
    public static event Callback tapOn;
    public static GameObject itemBeginTapable;
    private ADog currentDog;

    public void Awake()
    {
        
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // The static field keeps the last tapped object, even when the tap is refused.
        itemBeginTapable = gameObject;

        if (itemBeginTapable.gameObject.GetComponent<ADog>())
        {
            currentDog = itemBeginTapable.gameObject.GetComponent<ADog>();

            if (currentDog.GetTapPossibility() == true)
            {
                tapOn?.Invoke();
                
                GameObject dogPos = LevelPortersController.Instance.GetFreePos();

                currentDog.SetParent(dogPos.transform);
                currentDog.MoveInPos(dogPos);
                currentDog.SetTapPossibility(false);
            }
        }
    }

    public void Autoplay()
    {
    }

    public void AudioHint()
    {
        print("ЖМИ НА САЖАНЕЦ");
    }
}
