// Stand-in for Unity's PlayerPrefs: typed key/value store kept in a JSON file, saved on every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static string path;
		static Store store;

		// Path from EngineHost.Reset, else $UNITY_PLAYERPREFS, else playerprefs.json in the current directory.
		internal static void Load(string file)
		{
			path = file ?? Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "playerprefs.json";
			store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) ?? new Store() : new Store();
		}

		static Store Data
		{
			get
			{
				if (store == null)
					Load(null);
				return store;
			}
		}

		static void Remove(string key)
		{
			Data.ints.Remove(key);
			store.floats.Remove(key);
			store.strings.Remove(key);
		}

		static void Write()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllText(path, JsonSerializer.Serialize(store, new JsonSerializerOptions { WriteIndented = true }));
		}

		public static bool HasKey(string key)
		{
			return Data.ints.ContainsKey(key) || store.floats.ContainsKey(key) || store.strings.ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return Data.ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			float value;
			return Data.floats.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string value;
			return Data.strings.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Remove(key);
			store.ints[key] = value;
			// Every Set writes the whole store to disk at once, while Unity keeps changes in
			// memory until Save or a normal quit.
			Write();
		}

		public static void SetFloat(string key, float value)
		{
			Remove(key);
			store.floats[key] = value;
			Write();
		}

		public static void SetString(string key, string value)
		{
			Remove(key);
			store.strings[key] = value;
			Write();
		}

		public static void DeleteAll()
		{
			Data.ints.Clear();
			store.floats.Clear();
			store.strings.Clear();
			Write();
		}
	}
}
