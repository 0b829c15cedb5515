using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL
{
    /// <summary>
    /// A script that acts when the Button on its object is clicked.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public abstract class ButtonClickHandler : MonoBehaviour
    {
        void Awake()
        {
            GetComponent<Button>().onClick.AddListener(OnButtonClick);
        }

        protected abstract void OnButtonClick();
    }
}
