using System;
using System.Collections.Generic;
using Languages;
using OBTAVEL.Localization;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Texts and voice lines of the loaded language; OnLanguageLoaded tells the labels and flags.
    /// </summary>
    public static class LocalizationManager
    {
        public static event Action<Language> OnLanguageLoaded;

        static LocalizationResources resources = new LocalizationResources();
        static Dictionary<string, string> texts = new Dictionary<string, string>();

        public static Language Language { get; private set; }

        /// <summary>
        /// Default loads the saved language, else the first one that storage holds.
        /// </summary>
        public static void Initialize(LocalizationResources storage, Language language)
        {
            resources = storage;
            if (language == Language.Default)
                language = Utils.ToEnum(PlayerPrefs.GetString(Languages.Languages.PrefsKey, ""), Language.Default);
            foreach (Language other in Enum.GetValues(typeof(Language)))
                if (!IsAvailable(language))
                    language = other;
            Load(language);
        }

        public static bool IsAvailable(Language language)
        {
            return language != Language.Default && resources.Has(language);
        }

        public static void Load(Language language)
        {
            Language = language;
            texts = resources.LoadTexts(language);
            if (OnLanguageLoaded != null)
                OnLanguageLoaded(language);
        }

        /// <summary>
        /// The voice clip of key in the loaded language, or null.
        /// </summary>
        public static AudioClip GetSound(string key)
        {
            return resources.LoadSound(Language, key);
        }

        public static string GetString(string key, string fallback)
        {
            string text;
            return key != null && texts.TryGetValue(key, out text) ? text : fallback;
        }
    }
}
