using System;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// The settings panel: raises OnSettingsShown(true) when shown and OnSettingsShown(false) when
    /// hidden.
    /// </summary>
    public class SettingsPanel : MonoBehaviour
    {
        public static event Action<bool> OnSettingsShown;

        void OnEnable()
        {
            if (OnSettingsShown != null)
                OnSettingsShown(true);
        }

        void OnDisable()
        {
            if (OnSettingsShown != null)
                OnSettingsShown(false);
        }
    }
}
