/*
 * Builds a menu's language corner inside Host.Build and keeps the flag image, arrow, label and
 * each language's toggle for tests to press and read. The flag button's click calls the sliding
 * panel's ShowMenu, and the arrow is the panel's Rotator.
 */
using System.Collections.Generic;
using Languages;
using OBTAVEL.Localization;
using UnityEngine;
using UnityEngine.UI;

// The language corner of a menu as its scene holds it: the flag button that slides the panel open, the panel's
// scroll list with one toggle a language in a toggle group, and a translated label.
class LanguagePanel
{
	public Image flag;
	public Transform arrow;
	public Text label;
	/// <summary>
	/// One entry per language built below: English and Russian.
	/// </summary>
	public readonly Dictionary<Language, GameObject> toggles = new Dictionary<Language, GameObject>();

	public static LanguagePanel Build()
	{
		var p = new LanguagePanel();
		Host.Build(() =>
		{
			var canvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>().transform;
			var slider = Add<SlidingPanel>("LanguagePanel", canvas);
			// The arrow's RectTransform is both the panel's Rotator and the handle kept in arrow.
			p.arrow = slider.Rotator = (RectTransform)Add<Image>("Arrow", canvas).transform;
			slider.slide_direction = Vector2.up;
			var scroller = Add<ScrollRect>("Scroll", slider.transform);
			scroller.content = (RectTransform)Add<ToggleGroup>("Content", scroller.transform).transform;
			foreach (var lang in new[] { Language.English, Language.Russian })
			{
				var toggle = Add<LangToggle>(lang.ToString(), scroller.content);
				toggle.lang = lang;
				// Both toggles share the content's ToggleGroup.
				toggle.GetComponent<Toggle>().group = scroller.content.GetComponent<ToggleGroup>();
				p.toggles[lang] = toggle.gameObject;
			}
			var button = Add<LangButton>("LangButton", canvas);
			// The flags are in the order English, Russian, each sprite named after its language.
			button.lang_array = new[] { Flag(Language.English), Flag(Language.Russian) };
			button.gameObject.AddComponent<Button>().onClick.AddListener(slider.ShowMenu);
			p.flag = button.GetComponent<Image>();
			p.label = Add<Text>("Title", canvas);
			p.label.text = "Language";
			// The label starts as "Language"; its key for the translation is "language".
			p.label.gameObject.AddComponent<LanguageTextKey>().text_key = "language";
		});
		return p;
	}

	static T Add<T>(string name, Transform parent) where T : Component
	{
		var go = new GameObject(name, typeof(RectTransform));
		// The objects carry a RectTransform from creation and are parented without a local
		// position set.
		go.transform.SetParent(parent);
		return go.AddComponent<T>();
	}

	static Sprite Flag(Language lang)
	{
		// A 2 by 2 texture with a centred pivot.
		var sprite = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), new Vector2(.5f, .5f));
		sprite.name = lang.ToString();
		return sprite;
	}
}
