// Stand-in for UnityEngine's PlayerPrefs (engine not available here): one JSON file, playerprefs.json in EngineHost.SaveFolder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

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

		static Store store;
		static readonly JsonSerializerOptions options = new JsonSerializerOptions {
			WriteIndented = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
		};

		static string FilePath { get { return Path.Combine(EngineHost.SaveFolder, "playerprefs.json"); } }

		// Read lazily, on first use.
		static Store Data {
			get {
				if (store != null) return store;
				store = new Store();
				if (File.Exists(FilePath)) {
					try {
						Store read = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), options);
						if (read != null && read.ints != null && read.floats != null && read.strings != null) store = read;
					} catch (JsonException ex) {
						Debug.LogWarning("PlayerPrefs: unreadable " + FilePath + ": " + ex.Message);
					}
				}
				return store;
			}
		}

		// Written on every change.
		static void Write ()
		{
			// Unity keeps changes in memory until Save or quit. Here every Set and DeleteAll
			// rewrites the whole file at once, so a failed write throws from that call.
			Directory.CreateDirectory(EngineHost.SaveFolder);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(store, options));
		}

		// A key holds one value of one type; a read of another type gives the default.
		static void Drop (string key)
		{
			Data.ints.Remove(key);
			Data.floats.Remove(key);
			Data.strings.Remove(key);
		}

		public static void SetInt (string key, int value) { Drop(key); store.ints[key] = value; Write(); }
		public static void SetFloat (string key, float value) { Drop(key); store.floats[key] = value; Write(); }
		public static void SetString (string key, string value) { Drop(key); store.strings[key] = value ?? ""; Write(); }

		public static int GetInt (string key, int defaultValue) { int v; return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static float GetFloat (string key, float defaultValue) { float v; return Data.floats.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString (string key, string defaultValue) { string v; return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }

		public static void DeleteAll ()
		{
			Data.ints.Clear();
			Data.floats.Clear();
			Data.strings.Clear();
			Write();
		}
	}
}
