// Stand-in for the Unity engine: PlayerPrefs, kept in a text file in Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Every SetInt, SetFloat, SetString and DeleteKey rewrites the whole file at once here,
	/// whereas Unity keeps changes in memory until Save or until the application quits.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> keys;
		static string loadedFrom;

		static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		// One key a line: type (i, f, s), key and value, escaped. Re-read when the path changes.
		static Dictionary<string, object> prefs
		{
			get
			{
				if (loadedFrom != file)
				{
					loadedFrom = file;
					keys = new Dictionary<string, object>();
					if (File.Exists(loadedFrom))
						foreach (string line in File.ReadAllLines(loadedFrom))
						{
							string[] p = line.Split(' ');
							string v = Uri.UnescapeDataString(p[2]);
							keys[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
								: p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
						}
				}
				return keys;
			}
		}

		static T get<T>(string key, T defaultValue) { return prefs.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }
		static void set(string key, object value) { prefs[key] = value; Save(); }

		public static int GetInt(string key, int defaultValue = 0) { return get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return get(key, defaultValue); }
		public static void SetInt(string key, int value) { set(key, value); }
		public static void SetFloat(string key, float value) { set(key, value); }
		public static void SetString(string key, string value) { set(key, value); }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); Save(); }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in prefs)
				lines.Add((kv.Value is int ? "i " : kv.Value is float ? "f " : "s ") + Uri.EscapeDataString(kv.Key) + " "
					+ Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
			File.WriteAllLines(file, lines);
		}
	}
}
