using UnityEngine;
using UnityEngine.EventSystems;

namespace OBTAVEL
{
    /// <summary>
    /// A script that acts on a pointer click on its object (a UI element, or an object with a 2D
    /// collider); Click may also be called from code.
    /// </summary>
    public abstract class PointerClickBase : MonoBehaviour, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            Click(eventData);
        }

        public abstract void Click(PointerEventData eventData = null);
    }
}
