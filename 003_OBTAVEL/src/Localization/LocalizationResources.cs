/*
 * Reads a language's files from Resources by path. Has checks for the Texts asset, LoadTexts
 * parses it into a key-to-text table, and LoadSound loads a clip named after the key.
 */
using System.Collections.Generic;
using Languages;
using UnityEngine;

namespace OBTAVEL.Localization
{
    /// <summary>
    /// A language's resources: Resources/Localization/{language}/Texts ("key=text" lines) and a voice
    /// clip a key beside it.
    /// </summary>
    public class LocalizationResources
    {
        public bool Has(Language language)
        {
            return Resources.Load<TextAsset>(PathOf(language, "Texts")) != null;
        }

        public Dictionary<string, string> LoadTexts(Language language)
        {
            var texts = new Dictionary<string, string>();
            var asset = Resources.Load<TextAsset>(PathOf(language, "Texts"));
            if (asset != null)
                foreach (var line in asset.text.Split('\n'))
                {
                    int split = line.IndexOf('=');
                    // The check split > 0 skips lines with no '=' and lines that start with one,
                    // which would give an empty key. A later duplicate key overwrites an earlier
                    // one. Trim also drops a trailing '\r', so "hi = Hello" gives "hi" mapped to
                    // "Hello".
                    if (split > 0)
                        texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
                }
            return texts;
        }

        public AudioClip LoadSound(Language language, string key)
        {
            return Resources.Load<AudioClip>(PathOf(language, key));
        }

        static string PathOf(Language language, string name)
        {
            // The enum's name is the folder, so English and "Texts" give
            // "Localization/English/Texts".
            return "Localization/" + language + "/" + name;
        }
    }
}
