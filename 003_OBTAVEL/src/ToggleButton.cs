using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL
{
    /// <summary>
    /// Base for a script that answers the Toggle on its object.
    /// </summary>
    [RequireComponent(typeof(Toggle))]
    public class ToggleButton : MonoBehaviour
    {
        protected Toggle toggle;

        protected void Awake()
        {
            toggle = GetComponent<Toggle>();
            toggle.onValueChanged.AddListener(OnValueChanged);
        }

        protected virtual void OnValueChanged(bool param)
        {
        }

        /// <summary>
        /// Sets the toggle as a tap would, so OnValueChanged follows.
        /// </summary>
        protected void SetToggle(bool value)
        {
            toggle.isOn = value;
        }
    }
}
