// Stand-in for the game engine (Unity): player preferences, kept in a JSON file so they last between runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {

	/// <summary>
	/// The file is named by the environment variable PLAYERPREFS_FILE (default PlayerPrefs.json in the working directory)
	/// and read again whenever that names another file. Every Set writes the file at once.
	/// </summary>
	public static class PlayerPrefs {
		static string loadedFile;
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static readonly JsonSerializerOptions options = new JsonSerializerOptions {
			Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping, WriteIndented = true
		};

		static Dictionary<string, object> Values {
			get {
				string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
				if (string.IsNullOrEmpty(file)) file = "PlayerPrefs.json";
				if (file != loadedFile) {
					loadedFile = file;
					values = new Dictionary<string, object>();
					// An empty file (as mktemp makes) holds no preferences.
					if (File.Exists(file) && new FileInfo(file).Length > 0) {
						using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
						foreach (JsonProperty p in doc.RootElement.EnumerateObject()) {
							if (p.Value.ValueKind == JsonValueKind.String) values[p.Name] = p.Value.GetString();
							else if (p.Value.ValueKind == JsonValueKind.Number) values[p.Name] = p.Value.GetSingle();
						}
					}
				}
				return values;
			}
		}

		public static string GetString(string key, string defaultValue = "") {
			return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0) {
			return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		}

		public static void SetString(string key, string value) { Values[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Values[key] = value; Save(); }

		public static void Save() {
			Dictionary<string, object> current = Values;
			File.WriteAllText(loadedFile, JsonSerializer.Serialize(current, options));
		}
	}
}
