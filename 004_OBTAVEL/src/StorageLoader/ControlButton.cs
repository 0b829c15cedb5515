/*
 * Maps EventSystem pointer presses and releases on this UI element to the matching
 * LoaderMainScript control call, using the same target-to-method table as the collider-based
 * ButtonPanel. Down and up events arrive through IPointerDownHandler and IPointerUpHandler, so a
 * scene EventSystem and raycaster must reach this object.
 */
using UnityEngine;
using OBTAVEL;

namespace StorageLoader
{
    public class ControlButton : MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler, UnityEngine.EventSystems.IPointerUpHandler
    {
        public enum Buttons
        {
            BLeft,
            BRight,
            BUp,
            BDown,
            BCatch,
            BTruck
        }

        public Buttons target;

        /// <summary>
        /// Only the branch for the target set in the Inspector runs; the event data is not read.
        /// </summary>
        public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
        {
            if (target == Buttons.BLeft)
            {
                LoaderMainScript.Inst.ButtonLeft();
            }
            if (target == Buttons.BRight)
            {
                LoaderMainScript.Inst.ButtonRight();
            }

            if (target == Buttons.BUp)
            {
                LoaderMainScript.Inst.ButtonUp();
            }

            if (target == Buttons.BDown)
            {
                LoaderMainScript.Inst.ButtonDown();
            }

            if (target == Buttons.BCatch)
            {
                LoaderMainScript.Inst.ButtonCatch();
            }

            if (target == Buttons.BTruck)
            {
                LoaderMainScript.Inst.ButtonTruck();
            }
        }

        /// <summary>
        /// A release sends ButtonLeftUp or ButtonRightUp for the two horizontal buttons, then
        /// ButtonMouseUP for every button.
        /// </summary>
        public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
        {
            if (target == Buttons.BLeft)
            {
                LoaderMainScript.Inst.ButtonLeftUp();
            }

            if (target == Buttons.BRight)
            {
                LoaderMainScript.Inst.ButtonRightUp();
            }

            LoaderMainScript.Inst.ButtonMouseUP();
        }
    }
}
