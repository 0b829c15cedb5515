/*
 * A toggle that switches the game language to its assigned lang when it is turned on, and hides
 * itself if that language is unavailable.
 */
using Languages;
using UnityEngine;

namespace OBTAVEL.Localization
{
    [DisallowMultipleComponent]
    [AddComponentMenu("UI/OBTAVEL/Lang Toggle", 200)]
    public class LangToggle : ToggleButton
    {
        public Language lang;

        /// <summary>
        /// Stays false through Start's initial selection, so turning on the current language's
        /// toggle at startup does not call SetLanguage again.
        /// </summary>
        bool initialized;

        protected override void OnValueChanged(bool param)
        {
            if (initialized && param)
            {
                Languages.Languages.SetLanguage(lang);
            }
        }

        protected new void Awake()
        {
            // Unavailable languages deactivate the object and skip base.Awake.
            if (!Languages.Languages.IsAvailable(lang))
            {
                gameObject.SetActive(false);
                return;
            }
            base.Awake();
        }

        protected void Start()
        {
            if (Languages.Languages.GetLanguage() == lang)
            {
                SetToggle(true);
            }
            initialized = true;
        }
    }
}
