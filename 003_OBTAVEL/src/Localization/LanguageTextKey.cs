/*
 * Replaces a UI Text's content with the localized string for text_key, and does so again whenever
 * a language loads while enabled. The text typed into the component is kept as the fallback when
 * no translation exists.
 */
using UnityEngine;
using Languages;
using UnityEngine.UI;

namespace OBTAVEL.Localization
{
    [RequireComponent(typeof(Text))]
    [DisallowMultipleComponent]
    [AddComponentMenu("UI/OBTAVEL/Localized Text")]
    public class LanguageTextKey : MonoBehaviour
    {
        [LocalizedTextKeyAttribute]
        public string text_key;

        /// <summary>
        /// Captured from the Text only on the first Refresh, so later localized values never
        /// overwrite the fallback.
        /// </summary>
        protected string defaultValue;

        protected void OnEnable()
        {
            Refresh();
            LocalizationManager.OnLanguageLoaded += Refresh;
        }

        protected void OnDisable()
        {
            LocalizationManager.OnLanguageLoaded -= Refresh;
        }

        /// <summary>
        /// The language argument is ignored; it lets Refresh match the OnLanguageLoaded callback
        /// signature.
        /// </summary>
        public void Refresh(Language any_lang = Language.Default)
        {
            Text text = GetComponent<Text>();
            if (defaultValue == null)
            {
                defaultValue = text.text;
            }

            text.text = LocalizationManager.GetString(text_key, defaultValue);
        }
    }
}
