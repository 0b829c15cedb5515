/*
 * Shows the current language's flag on the attached Image and can rebuild a set of language
 * toggles from the same sprites. Sprites are matched to languages by their asset names in
 * ParseIcons, which builds a Language to array-index map used by both the flag display and the
 * toggle spawner. The map is built in Awake, and Awake runs before OnEnable, so the first
 * SetSprite in OnEnable always finds it ready. After that, the flag follows
 * LocalizationManager.OnLanguageLoaded while enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Languages;

namespace OBTAVEL.Localization
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(Image))]
    [AddComponentMenu("UI/OBTAVEL/Lang Button", 100)]
    public class LangButton : MonoBehaviour
    {
        public Sprite[] lang_array;

        /// <summary>
        /// Maps each language to its index in lang_array; only sprites whose names resolve to a
        /// real language are present.
        /// </summary>
        private Dictionary<Language, int> lang_icons;

        private Image img;

        public Transform toggles_parrent;
        public GameObject toggle_prefab;

        [ContextMenu("SpawnAllToggles")]
        private void SpawnToggles()
        {
            if (toggles_parrent != null && toggle_prefab != null)
            {
                if (lang_icons == null)
                {
                    ParseIcons();
                }

                // Children are removed from the last index down so the remaining indices stay
                // valid while DestroyImmediate removes them at once; in edit mode deferred Destroy
                // cannot be used.
                for (int i = toggles_parrent.childCount - 1; i >= 0; i--)
                {
                    if (Application.isEditor)
                    {
                        DestroyImmediate(toggles_parrent.GetChild(i).gameObject);
                    }
                    else
                    {
                        Destroy(toggles_parrent.GetChild(i).gameObject);
                    }
                }

                var g = toggles_parrent.GetComponent<ToggleGroup>();

                foreach (var pair in lang_icons)
                {
                    GameObject go = Instantiate(toggle_prefab);
                    go.name = pair.Key.ToString();
                    go.transform.SetParent(toggles_parrent);
                    // SetParent keeps the world transform by default, so the scale is reset to
                    // avoid inheriting a scaled size.
                    go.transform.localScale = Vector3.one;
                    var t = go.GetComponent<Toggle>();

                    if (t != null)
                    {
                        var i = t.targetGraphic as Image;
                        if (i != null)
                        {
                            i.sprite = GetLangSprite(pair.Key);
                        }

                        var lt = go.GetComponent<LangToggle>();
                        if (lt != null)
                        {
                            lt.lang = pair.Key;
                        }

                        if (g != null)
                        {
                            t.group = g;
                        }
                    }
                }
            }
        }

        protected void Awake()
        {
            img = GetComponent<Image>();
            ParseIcons();
        }

        private void ParseIcons()
        {
            // Rebuilt from scratch on every call; a null sprite slot is skipped and leaves its
            // index unused.
            lang_icons = new Dictionary<Language, int>(lang_array.Length);
            for (int i = 0; i < lang_array.Length; i++)
            {
                if (lang_array[i])
                {
                    // A name that does not parse falls back to Language.Default, which is then
                    // treated as no language and skipped.
                    Language key = Utils.ToEnum(lang_array[i].name, Language.Default);

                    if (key == Language.Default)
                    {
                        Debug.Log("LangButton: Key are not language " + lang_array[i].name);
                        continue;
                    }

                    // If two sprites name the same language, the later index overwrites the
                    // earlier one.
                    lang_icons[key] = i;
                }
            }
        }

        protected void OnEnable()
        {
            // Sets the flag at once, so a language change made while this object was disabled is
            // not missed.
            var current_language = Languages.Languages.GetLanguage();
            SetSprite(current_language);
            LocalizationManager.OnLanguageLoaded += SetSprite;
        }

        protected void OnDisable()
        {
            LocalizationManager.OnLanguageLoaded -= SetSprite;
        }

        private void SetSprite(Language lang)
        {
            if (lang_icons.ContainsKey(lang))
            {
                img.sprite = GetLangSprite(lang);
            }
        }

        public Sprite GetLangSprite(Language lang)
        {
            // Returns null and logs when the language has no icon; SetSprite checks the key first,
            // so it never assigns null.
            Sprite sprite = null;

            if (lang_icons.ContainsKey(lang))
            {
                sprite = lang_array[lang_icons[lang]];
            }

            if (sprite == null)
            {
                Debug.Log("No language icon for " + lang);
            }

            return sprite;
        }

        public Image GetButtonImage()
        {
            return img;
        }
    }
}
