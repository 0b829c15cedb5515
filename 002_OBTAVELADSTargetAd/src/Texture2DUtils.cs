using System.IO;
using UnityEngine;

namespace OBTAVEL.ADS.TargetAd {
	public static class Texture2DUtils {
		/// <summary>
		/// Reads a PNG or JPG file into a new texture; false when the file is missing or unreadable.
		/// </summary>
		public static bool TryLoad(string path, out Texture2D texture, TextureFormat format) {
			texture = null;
			if (string.IsNullOrEmpty(path) || !File.Exists(path)) {
				return false;
			}
			Texture2D loaded = new Texture2D(2, 2, format, false);
			if (!loaded.LoadImage(File.ReadAllBytes(path))) {
				return false;
			}
			texture = loaded;
			return true;
		}
	}
}
