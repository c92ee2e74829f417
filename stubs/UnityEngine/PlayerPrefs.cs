// Stands in for UnityEngine.PlayerPrefs: key/value settings kept in a file in the data folder (written by Save and on quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// Values are stored as "i:", "f:" or "s:" + text.
		static Dictionary<string, string> prefs;
		static string loadedFrom;

		/// <summary>
		/// Unity keeps these values in a store of its own for each platform, such as the registry
		/// on Windows, not in a file under persistentDataPath.
		/// </summary>
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, string> Prefs {
			get {
				string path = FilePath;
				if (prefs == null || loadedFrom != path) {
					prefs = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : null;
					if (prefs == null) prefs = new Dictionary<string, string>();
					loadedFrom = path;
				}
				return prefs;
			}
		}
		static string Get(string key, string kind)
		{
			string v;
			return key != null && Prefs.TryGetValue(key, out v) && v.StartsWith(kind) ? v.Substring(2) : null;
		}

		public static void SetInt(string key, int value) { Prefs[key] = "i:" + value.ToString(CultureInfo.InvariantCulture); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v = Get(key, "i:"); return v != null ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
		public static void SetFloat(string key, float value) { Prefs[key] = "f:" + value.ToString("R", CultureInfo.InvariantCulture); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { string v = Get(key, "f:"); return v != null ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
		public static void SetString(string key, string value) { Prefs[key] = "s:" + (value ?? ""); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, "s:") ?? defaultValue; }
		public static bool HasKey(string key) { return key != null && Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { if (key != null) Prefs.Remove(key); }
		public static void DeleteAll() { Prefs.Clear(); }

		public static void Save()
		{
			if (prefs == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllText(loadedFrom, JsonSerializer.Serialize(prefs));
		}
		// Forgets the values held in memory; the next call reads the file again.
		internal static void Unload() { prefs = null; loadedFrom = null; }
	}
}
