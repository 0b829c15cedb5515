using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace OBTAVEL
{
    /// <summary>
    /// A dialogue: its pannel over this object, a blocker that takes the taps around the pannel.
    /// </summary>
    public class DialoguePanel : MonoBehaviour, IPointerClickHandler
    {
        public Transform pannel;

        public void OnPointerClick(PointerEventData eventData)
        {
            OnBlockerClick();
        }

        protected virtual void OnBlockerClick()
        {
            ShowPannel(false);
        }

        /// <summary>
        /// Shows or hides the dialogue; shown with use_tween, the pannel grows from nothing.
        /// </summary>
        protected virtual void ShowPannel(bool param, bool use_tween = true)
        {
            ActivatePanelObjects(param);
            if (param && use_tween)
            {
                pannel.localScale = Vector3.zero;
                pannel.DOScale(1f, 0.3f);
            }
        }

        protected virtual void ActivatePanelObjects(bool param)
        {
            gameObject.SetActive(param);
            pannel.gameObject.SetActive(param);
        }
    }
}
