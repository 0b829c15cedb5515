using System;
using UnityEngine.EventSystems;

namespace OBTAVEL
{
    /// <summary>
    /// Calls the actions given to OnClick when its object is clicked.
    /// </summary>
    public class PointerClickHandler : PointerClickBase
    {
        event Action<PointerEventData> clicked;

        public void OnClick(Action<PointerEventData> action)
        {
            clicked += action;
        }

        public void OnClick(Action action)
        {
            clicked += eventData => action();
        }

        public override void Click(PointerEventData eventData = null)
        {
            if (clicked != null)
                clicked(eventData);
        }
    }
}
