using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one process-wide world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start does: a fresh engine, the start's scenes, its own preferences
/// file, and the start's typed commands to play it.
/// </summary>
static class Play {
	public static void Load(string scene, string prefsFile = null) {
		// The game formats numbers in the current culture; a fixed one keeps the expected texts true on any machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Reset();
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile ?? NewPrefsFile());
		Scenes.Register();
		Engine.LoadScene(scene);
	}

	/// <summary>
	/// The arena with its first group spawned (the first play waits two seconds).
	/// </summary>
	public static void Arena(string prefsFile = null) {
		Load("Arena", prefsFile);
		Wait(2.5f);
	}

	public static string NewPrefsFile() {
		return Path.Combine(Path.GetTempPath(), "arena-prefs-" + Guid.NewGuid().ToString("N") + ".json");
	}

	/// <summary>
	/// A fresh preferences file holding a save in the game's own format, to start from.
	/// </summary>
	public static string Saved(string json) {
		string prefsFile = NewPrefsFile();
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
		PlayerPrefs.SetString("SaveFile", Encryption.EncryptString(json));
		return prefsFile;
	}

	/// <summary>
	/// A save at that arena. Arena 31's 40-60 blocks have HP enough that clicks and heroes kill none in a test.
	/// </summary>
	public static string SaveAt(int arena) {
		return Saved("{\"Arena\":{\"arenaIndex\":" + arena + "}}");
	}

	public static void ClearGroup() {
		foreach (BoxEnemy b in Blocks.ToArray())
			b.ApplyDamage(b.GetHP());
	}

	/// <summary>
	/// Clears groups until the arena advances.
	/// </summary>
	public static void NextArena() {
		int arena = global::Arena.GetCurArenaIndex();
		while (global::Arena.GetCurArenaIndex() == arena) {
			ClearGroup();
			Wait(0.6f);
		}
	}

	public static void Do(string command) {
		Commands.Execute(command);
	}

	public static void Wait(float seconds) {
		Do("wait " + seconds.ToString(CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// Clicks the screen point of a world position, as a player aiming at it.
	/// </summary>
	public static void Click(Vector3 world) {
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		Do(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", p.x, p.y));
	}

	public static T Find<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	public static string Text(string name) {
		return Find<Text>(name).text;
	}

	public static double Stat(string key) {
		return Find<Stats>("Game").GetStat(key).value;
	}

	/// <summary>
	/// The damage each block took while the action ran.
	/// </summary>
	public static Dictionary<BoxEnemy, double> Hits(Action action) {
		var hp = Blocks.ToDictionary(b => b, b => b.GetHP());
		action();
		return hp.Where(p => p.Key.GetHP() < p.Value).ToDictionary(p => p.Key, p => p.Value - p.Key.GetHP());
	}

	public static List<BoxEnemy> Blocks {
		get { return global::Arena.GetBoxEnemies(); }
	}
}
