// Engine stand-in: PlayerPrefs, kept in a file in Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string loadedFrom;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
		// One line a key: type letter, escaped key, tab, escaped value.
		static Dictionary<string, object> P
		{
			get
			{
				// Unsaved values are dropped and reloaded from the file whenever
				// Application.persistentDataPath changes, which Unity's stored preferences never
				// do.
				if (prefs != null && loadedFrom == FilePath) return prefs;
				prefs = new Dictionary<string, object>();
				loadedFrom = FilePath;
				if (File.Exists(loadedFrom))
					foreach (var line in File.ReadAllLines(loadedFrom).Where(l => l.Length > 1))
					{
						var kv = line.Substring(1).Split('\t');
						string k = Uri.UnescapeDataString(kv[0]), v = Uri.UnescapeDataString(kv[1]);
						prefs[k] = line[0] == 'i' ? int.Parse(v, CultureInfo.InvariantCulture) : line[0] == 'f' ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
					}
				return prefs;
			}
		}
		static T Get<T>(string key, T def) => P.TryGetValue(key, out var v) && v is T t ? t : def;

		public static int GetInt(string key) => Get(key, 0);
		public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
		public static float GetFloat(string key) => Get(key, 0f);
		public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
		public static string GetString(string key) => Get(key, "");
		public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
		public static void SetInt(string key, int value) => P[key] = value;
		public static void SetFloat(string key, float value) => P[key] = value;
		public static void SetString(string key, string value) => P[key] = value ?? "";
		public static bool HasKey(string key) => P.ContainsKey(key);
		public static void DeleteKey(string key) => P.Remove(key);
		public static void DeleteAll() => P.Clear();
		/// <summary>
		/// Only Save writes the file in this stub, whereas Unity also writes preferences to disk on
		/// its own when the application quits.
		/// </summary>
		public static void Save() => File.WriteAllLines(FilePath, P.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s")
			+ Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
	}
}
