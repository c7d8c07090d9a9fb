/*
 * Drives the arena through the Play helper to check the active abilities, the stats panel text and
 * achievements. Each test loads an arena, presses buttons by name, advances game time with
 * Play.Wait, then asserts on gold, hero DPS, panel text and click counts. The waits sit just past
 * the abilities' 30 s duration or 300 s recharge, so each assertion falls on a known side of those
 * marks. Loot measures one kill by the change in GoldBank.TotalGold, so gold comparisons do not
 * depend on the starting balance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AbilityTests {
	// The gold a killed block drops, once it has flown to the widget.
	static double Loot(BoxEnemy block) {
		double before = GoldBank.TotalGold();
		// One call with this much damage is meant to kill the block outright, so all its gold
		// drops at once.
		block.ApplyDamage(1e12);
		Play.Wait(4);
		return GoldBank.TotalGold() - before;
	}

	[Fact]
	public void Abilities_last_30s_recharge_300s_and_gold_rush_and_team_work_double() {
		Play.Arena(Play.SaveAt(31));
		// Two blocks with equal HP are needed: the first is looted under Gold Rush and the second
		// after it ends, and only equal HP makes the later 2:1 comparison fair.
		BoxEnemy[] pair = Play.Blocks.GroupBy(b => b.GetHP()).First(g => g.Count() > 1).ToArray();
		Play.Do("press AbilityGoldRush");
		double rushed = Loot(pair[0]);
		// The 45 gold pays for the first hero, so Team Work has a hero whose DPS it can double,
		// from 5 to 10.
		GoldBank.AddGold(45);
		Play.Do("press BuyHero0");
		Hero pistol = Play.Find<Heroes>("Game").heroes[0];
		Play.Do("press AbilityTeamWork");
		Assert.Equal(10, pistol.GetDPS());

		Play.Wait(30.1f);
		// At 30.1 s both abilities have ended, so DPS is back to 5 and the second block yields
		// half the rushed loot.
		Assert.Equal(5, pistol.GetDPS());
		Assert.Equal(rushed / 2, Loot(pair[1]));
		Play.Do("press AbilityTeamWork");
		// Pressing during the recharge leaves DPS at 5; only after the further 300 s does the
		// press take effect again.
		Assert.Equal(5, pistol.GetDPS());
		Play.Wait(300);
		Play.Do("press AbilityTeamWork");
		Assert.Equal(10, pistol.GetDPS());
	}

	[Fact]
	public void Damage_abilities_and_dimension_shift_show_in_the_stats_panel() {
		// Max Arena 10 gives the achievement's 1% critical chance to scale.
		Play.Arena(Play.Saved("{\"Arena\":{\"arenaIndex\":1},\"Stats\":{\"Max Arena\":\"10\"}}"));
		Play.Do("press StatsButton");
		foreach (string name in new[] { "ExplosiveShots", "Overcharged", "AugmentedAim", "DimensionShift" })
			Play.Do("press Ability" + name);
		Play.Wait(5);
		string panel = Play.Text("StatsList");
		// These values hold only with all four abilities active, after the 5 s wait has let the
		// panel refresh.
		Assert.Contains("Critical Strike Chance: <color=#fff>1.50%", panel);
		Assert.Contains("Critical Strike Multiplier: <color=#fff>10.00x", panel);
		Assert.Contains("Current Dimension Shifts: <color=#fff>1 (1.10x DPS)", panel);
		Assert.Contains("Total Dimension Shifts: <color=#fff>1<", panel);
		Assert.Equal(3, Skills.GetClickDamage(false));
		Assert.Equal(1, ActiveAbilities.GetDimensionShifts());
	}

	[Fact]
	public void Shot_abilities_pierce_spread_and_fire_on_their_own() {
		Play.Arena(Play.SaveAt(31));
		Camera cam = Camera.main;
		// Projects a world point to the screen and back into a ray, the same path a click at that
		// point takes.
		Func<Vector3, Ray> ray = p => cam.ScreenPointToRay(cam.WorldToScreenPoint(p));
		// Aim where the ray passes through the most blocks.
		Vector3 aim = Play.Blocks.Select(b => b.transform.position)
			.OrderBy(p => -Physics.RaycastAll(ray(p), 100).Length).First();
		var along = Physics.RaycastAll(ray(aim), 100).Select(h => h.collider.GetComponent<BoxEnemy>()).ToHashSet();
		// With fewer than two blocks on the ray, the pierce assertion below would prove nothing.
		Assert.True(along.Count > 1);
		Play.Do("press AbilityPunchThrough");
		// Punch Through must hit exactly the set of blocks the physics ray passes through, no more
		// and no fewer.
		Assert.Equal(along, Play.Hits(() => Play.Click(aim)).Keys.ToHashSet());

		// Waiting past 30 s lets Punch Through end, so the click counted below comes from Spread
		// Shots alone.
		Play.Wait(30.1f);
		Play.Do("press AbilitySpreadShots");
		Play.Click(aim);
		Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<Tracer>().Length);

		Play.Do("press AbilityAutomaticFire");
		double clicks = Play.Stat("Total Clicks");
		Play.Wait(1);
		// Automatic Fire should add about ten clicks in one second; the range 9 to 11 absorbs
		// frame timing.
		Assert.InRange(Play.Stat("Total Clicks") - clicks, 9, 11);
	}

	[Fact]
	public void Achievements_unlock_once_from_play_or_a_loaded_save() {
		Play.Arena(Play.Saved("{\"Arena\":{\"arenaIndex\":1},\"Stats\":{\"Total Kills\":\"100\",\"Max Arena\":\"10\",\"Total Clicks\":\"98\"}}"));
		GoldBank.AddGold(1e4);
		Play.Do("press BuyMultiple");
		Play.Do("press BuyHero0");
		var unlocked = new List<string>();
		// The listener is added after the save has loaded, so it only sees unlocks caused by the
		// clicks below.
		Achievements.onAchievementUnlocked.AddListener(a => unlocked.Add(a.name));
		// Loaded: the pistol's 50 DPS at level 10 times 1.1, and a 1% critical chance.
		Assert.Equal(55, Play.Find<Heroes>("Game").heroes[0].GetDPS());
		Assert.Equal(0.01f, Skills.GetCriticalChance());

		Vector3 block = Play.Blocks[0].transform.position;
		Play.Click(block);
		Assert.Equal("1", Play.Text("TotalClickDamage"));
		Play.Click(block);
		Play.Click(block);
		// The save holds 98 clicks, so the three clicks cross 100, and this achievement must
		// appear exactly once; click damage then rises from 1 to 2.
		Assert.Equal(new[] { "100 Click Pistol Shots" }, unlocked);
		Assert.Equal("2", Play.Text("TotalClickDamage"));
	}
}
