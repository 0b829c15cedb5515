/*
 * Wraps LocalizationManager for choosing a language: it reads the loaded language, checks
 * availability, and on a choice saves the language and then loads it.
 */
using OBTAVEL;
using UnityEngine;

namespace Languages
{
    /// <summary>
    /// The loaded language; the player's choice is kept in PlayerPrefs.
    /// </summary>
    public static class Languages
    {
        public const string PrefsKey = "Languages:Language";

        public static Language GetLanguage()
        {
            return LocalizationManager.Language;
        }

        public static void SetLanguage(Language lang)
        {
            // Stored by name, which LocalizationManager.Initialize parses back when it is started
            // with Default.
            PlayerPrefs.SetString(PrefsKey, lang.ToString());
            PlayerPrefs.Save();
            LocalizationManager.Load(lang);
        }

        public static bool IsAvailable(Language lang)
        {
            return LocalizationManager.IsAvailable(lang);
        }
    }
}
