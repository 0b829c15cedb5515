// Stands in for Unity's engine: Resources loads the placeholders under Assets/Resources copied beside the program
// (PNG: Texture2D or Sprite, a folder of PNGs standing for a sprite sheet; WAV: AudioClip; TXT: TextAsset).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
		internal static void Clear() => cache.Clear();
		internal static string Root => Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");

		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		static Object Load(string path, Type type)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Root, path)), name = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			foreach (var f in Directory.GetFiles(dir).Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)).OrderBy(f => f, StringComparer.Ordinal))
				if (FromFile(f, type) is Object o) return o;
			return null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string full = Path.Combine(Root, path);
			var files = Directory.Exists(full) ? Directory.GetFiles(full, "*", SearchOption.AllDirectories) : new string[0];
			return files.OrderBy(f => Regex.Replace(f, @"\d+", m => m.Value.PadLeft(10, '0')), StringComparer.Ordinal)
				.Select(f => FromFile(f, typeof(T))).OfType<T>().ToArray();
		}

		static Object FromFile(string file, Type type) =>
			cache.TryGetValue((file, type), out Object hit) ? hit : cache[(file, type)] = Read(file, type);

		static Object Read(string file, Type type)
		{
			string name = Path.GetFileNameWithoutExtension(file), ext = Path.GetExtension(file).ToLowerInvariant();
			if (ext == ".png")
			{
				if (!type.IsAssignableFrom(typeof(Texture2D)) && type != typeof(Sprite)) return null;
				var tex = new Texture2D(2, 2) { name = name };
				if (!tex.LoadImage(File.ReadAllBytes(file))) return null;
				// The sprite always spans the whole image, with a centered pivot and 100 pixels
				// per unit; in Unity these come from the asset's import settings.
				return type == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(.5f, .5f)).Named(name) : tex;
			}
			if (ext == ".wav") return type.IsAssignableFrom(typeof(AudioClip)) ? AudioClip.FromWav(name, File.ReadAllBytes(file)) : null;
			if (ext == ".txt") return type.IsAssignableFrom(typeof(TextAsset)) ? new TextAsset { name = name, text = File.ReadAllText(file) } : null;
			return null;
		}

		static T Named<T>(this T o, string name) where T : Object { o.name = name; return o; }
	}
}
