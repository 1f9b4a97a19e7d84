// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in the file playerprefs.json under
// Application.persistentDataPath (written on every change and on Save).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	/// <summary>
	/// Keeps preferences as separate int, float and string maps in playerprefs.json, read once and
	/// then cached. Unlike Unity, which holds changes in memory until Save or quit, each Set and
	/// DeleteKey rewrites the whole file straight away, and Unity's DeleteAll is absent.
	/// </summary>
	public class PlayerPrefs {
		private class Store {
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		private static Store store;
		private static readonly JsonSerializerOptions options = new JsonSerializerOptions { NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };

		private static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

		private static Store Data {
			get {
				if (store == null) store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), options) : new Store();
				return store;
			}
		}

		internal static void Forget() => store = null;

		private static void RemoveEverywhere(string key) {
			Data.ints.Remove(key);
			Data.floats.Remove(key);
			Data.strings.Remove(key);
		}

		public static void SetInt(string key, int value) {
			RemoveEverywhere(key);
			Data.ints[key] = value;
			Save();
		}

		public static void SetFloat(string key, float value) {
			RemoveEverywhere(key);
			Data.floats[key] = value;
			Save();
		}

		public static void SetString(string key, string value) {
			RemoveEverywhere(key);
			Data.strings[key] = value ?? "";
			Save();
		}

		public static int GetInt(string key) => GetInt(key, 0);

		public static int GetInt(string key, int defaultValue) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;

		public static float GetFloat(string key) => GetFloat(key, 0f);

		public static float GetFloat(string key, float defaultValue) => Data.floats.TryGetValue(key, out float v) ? v : defaultValue;

		public static string GetString(string key) => GetString(key, "");

		public static string GetString(string key, string defaultValue) => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;

		public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);

		public static void DeleteKey(string key) {
			RemoveEverywhere(key);
			Save();
		}

		public static void Save() {
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, options));
		}
	}
}
