using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests {
	static string SaveFile() {
		return PlayerPrefs.GetString("SaveFile");
	}

	static Hero Pistol() {
		return Play.Find<Heroes>("Game").heroes[0];
	}

	// The game saves; its own JSON is moved back in time by editing SaveTicks; the next run loads it.
	static void ReturnAfter(TimeSpan away, string prefs) {
		Play.Do("send SaveLoad Save");
		string json = Encryption.DecryptString(SaveFile());
		string ticks = new JSONObject(json)["SaveTicks"].str;
		PlayerPrefs.SetString("SaveFile", Encryption.EncryptString(json.Replace(ticks, (long.Parse(ticks) - away.Ticks).ToString())));
		Play.Arena(prefs);
	}

	[Fact]
	public void A_saved_game_loads_again_as_it_was() {
		// Arena 31's blocks outlast the test, so no kill or gold changes anything.
		string prefs = Play.SaveAt(31);
		Play.Arena(prefs);
		GoldBank.AddGold(100.5);
		Play.Do("press BuyHero0");
		Play.Do("press BuySkill");
		Play.Do("press AbilityDimensionShift");
		Play.Click(Play.Blocks[0].transform.position);
		// Saved in a locale with a decimal comma, loaded in another.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		Play.Do("send SaveLoad Save");
		Assert.DoesNotContain("arenaIndex", SaveFile());

		Play.Arena(prefs);
		Assert.Equal(31, Arena.GetCurArenaIndex());
		// The hero's few milliseconds away add idle gold.
		Assert.Equal(50.5, GoldBank.TotalGold(), 2);
		Assert.Equal(100.5, Play.Stat("Total Gold"), 2);
		Assert.Equal(1, (int)Pistol().curLevel);
		Assert.Equal("LVL 1", Play.Text("SkillLevel"));
		Assert.Equal(1, ActiveAbilities.GetDimensionShifts());
		Assert.Equal(1, Play.Stat("Total Clicks"));
	}

	[Fact]
	public void An_hour_away_pays_idle_gold_from_hero_dps_and_credits_kills() {
		string prefs = Play.Saved("{\"Arena\":{\"arenaIndex\":1},\"NewGamePlus\":{\"totalTimeCubes\":\"5\"}}");
		Play.Arena(prefs);
		GoldBank.AddGold(45);
		Play.Do("press BuyHero0");
		Play.Do("press AbilityDimensionShift");
		ReturnAfter(TimeSpan.FromHours(1), prefs);
		// 5 DPS x1.1 for a dimension shift x1.5 for 5 time cubes is 8 whole DPS; for 3600 s at half
		// rate that is 14400 damage: 960 gold, 1440 blocks of arena 1's 10 HP.
		Assert.Equal(8, Heroes.GetDPS());
		Assert.Equal("960", Play.Text("TotalGold"));
		Assert.Equal(2880, Play.Stat("Total Red Kills"));
		Assert.Equal(1440, Play.Stat("Total White Kills"));
		Assert.Equal("IdleSummary", Play.Find<Animator>("LeftPanels").lastTrigger);
	}

	[Fact]
	public void Time_away_caps_at_a_week_and_credits_kills_by_arena_hp() {
		// A week of 5 DPS at half rate is 1,512,000 damage; arenas 12, 17, 22 have 1870, 18607, 193639 HP.
		foreach (var (arena, red, white, gold) in new[] { (12, 4848, 2424, 0), (17, 810, 486, 0), (22, 154, 126, 28) }) {
			string prefs = Play.Saved("{\"Arena\":{\"arenaIndex\":" + arena + "}}");
			Play.Arena(prefs);
			GoldBank.AddGold(1e5);
			Play.Do("press BuyHero0");
			double left = GoldBank.TotalGold();
			ReturnAfter(TimeSpan.FromDays(30), prefs);
			Assert.Equal(left + 100800, GoldBank.TotalGold(), 0);
			Assert.Equal(red, Play.Stat("Total Red Kills"));
			Assert.Equal(white, Play.Stat("Total White Kills"));
			Assert.Equal(gold, Play.Stat("Total Gold Kills"));
		}
	}

	[Fact]
	public void An_empty_preferences_file_starts_a_fresh_game() {
		string prefs = Play.NewPrefsFile();
		File.WriteAllText(prefs, "");
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try {
			Play.Arena(prefs);
		} finally {
			Console.SetOut(console);
		}
		Assert.DoesNotContain("Error:", output.ToString());
		Assert.Equal(1, Arena.GetCurArenaIndex());
	}

	[Fact]
	public void Import_refuses_a_bad_save_and_loads_a_good_one() {
		Play.Arena();
		foreach (string bad in new[] { "notasave", Encryption.EncryptString("{}") }) {
			Play.Do("send SaveLoad Import " + bad);
			Play.Wait(0.1f);
			Assert.Equal("", SaveFile());
		}
		// Gold as a save from a locale with a decimal comma wrote it.
		string good = Encryption.EncryptString("{\"Arena\":{\"arenaIndex\":6},\"GoldBank\":{\"totalGold\":\"50,5\"}}");
		Play.Do("send SaveLoad Import " + good);
		Play.Wait(0.1f);
		Assert.Equal(good, SaveFile());
		Assert.Equal(6, Arena.GetCurArenaIndex());
		Assert.Equal(50.5, GoldBank.TotalGold());
	}

	[Fact]
	public void On_the_web_the_save_is_xored_and_still_reloads() {
		Play.Arena();
		Application.platform = RuntimePlatform.WebGLPlayer;
		GoldBank.AddGold(45);
		Play.Do("press BuyHero0");
		Play.Do("send SaveLoad Save");
		Assert.StartsWith("{", Encryption.EncryptOrDecrypt(SaveFile()));
		Application.LoadLevel("Arena");
		Play.Wait(0.1f);
		Assert.Equal(1, (int)Pistol().curLevel);
	}

	[Fact]
	public void Time_warp_banks_cubes_and_restarts_the_run() {
		Play.Arena(Play.SaveAt(6));
		Assert.Null(GameObject.Find("TimeCubes"));
		GoldBank.AddGold(100);
		Play.Do("press BuyHero0");
		Play.Do("press BuySkill");
		Play.Do("press AbilityDimensionShift");
		NewGamePlus.AddTimeCubesReward(5);
		Play.Do("press TimeWarp");
		Play.Wait(0.1f);

		Assert.Equal(1, Arena.GetCurArenaIndex());
		Assert.Equal(0, (int)Pistol().curLevel);
		Assert.Equal("LVL 0", Play.Text("SkillLevel"));
		Assert.Equal("0", Play.Text("TotalGold"));
		Assert.Equal(0, ActiveAbilities.GetDimensionShifts());
		Assert.Equal(5, Play.Stat("Total Time Cubes"));
		Assert.Equal(1, Play.Stat("Total Time Warps"));
		Assert.Equal("5", Play.Text("TimeCubeCount"));
		Assert.Equal("5 Time Cubes\n1.5x DPS", Play.Text("TimeCubeHint"));
	}
}
