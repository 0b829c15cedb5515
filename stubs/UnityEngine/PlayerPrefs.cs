// Stands in for Unity's engine: PlayerPrefs, kept in a file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		public static void SetInt(string key, int value) => prefs[key] = value;
		public static void SetFloat(string key, float value) => prefs[key] = value;
		public static void SetString(string key, string value) => prefs[key] = value ?? "";
		public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static bool HasKey(string key) => prefs.ContainsKey(key);
		/// <summary>
		/// Disk is written only when Save is called. Unity also writes the prefs when the
		/// application quits.
		/// </summary>
		public static void Save()
		{
			var d = new Dictionary<string, string[]>();
			foreach (var (k, v) in prefs) d[k] = new[] { v is int ? "i" : v is float ? "f" : "s", JsonSerializer.Serialize(v) };
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(d));
		}
		internal static void Load(bool fromFile)
		{
			prefs = new Dictionary<string, object>();
			if (!fromFile) System.IO.File.Delete(File);
			if (!System.IO.File.Exists(File)) return;
			foreach (var (k, v) in JsonSerializer.Deserialize<Dictionary<string, string[]>>(System.IO.File.ReadAllText(File)))
				prefs[k] = v[0] == "i" ? JsonSerializer.Deserialize<int>(v[1]) : v[0] == "f" ? JsonSerializer.Deserialize<float>(v[1]) : JsonSerializer.Deserialize<string>(v[1]);
		}
	}
}
