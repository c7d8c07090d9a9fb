// Stand-in for the game engine (Unity): resources, read from the Resources folder beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public class TextAsset : Object {
		public byte[] bytes { get; }

		internal TextAsset(string name, byte[] bytes) { this.name = name; this.bytes = bytes; }
	}

	public static class Resources {
		/// <summary>Text assets: every file under Resources/path (subfolders too, by name), named without extension.</summary>
		public static T[] LoadAll<T>(string path) where T : Object {
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (!Directory.Exists(dir)) return new T[0];
			var assets = new List<T>();
			foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)) {
				assets.Add((T)(Object)new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file)));
			}
			return assets.ToArray();
		}
	}
}
