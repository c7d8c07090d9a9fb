using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class HeroTests {
	static Hero Hero(int i) {
		return Play.Find<Heroes>("Game").heroes[i];
	}

	[Fact]
	public void Buying_a_hero_spends_gold_on_levels_upgrades_and_promotion() {
		Play.Arena();
		Hero pistol = Hero(0);
		Play.Do("press BuyHero0");
		Assert.Equal(0, (int)pistol.curLevel);
		GoldBank.AddGold(50);
		Play.Do("press BuyHero0");
		Assert.Equal(1, (int)pistol.curLevel);
		Assert.Equal("5", Play.Text("TotalGold"));

		Play.Do("press BuyMultiple");
		Assert.Equal("MAX", Play.Text("BuyMultipleCaption"));
		// Levels 1 to 3 cost 48 + 52 + 56: the gold allows three levels.
		GoldBank.AddGold(151);
		Play.Do("press BuyHero0");
		Assert.Equal(4, (int)pistol.curLevel);
		Assert.Equal(0, GoldBank.TotalGold());
		// Plenty of gold stops at the level-10 upgrade.
		GoldBank.AddGold(1e7);
		Play.Do("press BuyHero0");
		Assert.Equal(10, (int)pistol.curLevel);
		Assert.Equal(3, pistol.GetRateOfFire());
		Play.Do("press BuyHero0");
		Assert.Equal(6, pistol.GetRateOfFire());

		for (int i = 0; i < 20 && pistol.GetRank() < 2; i++)
			Play.Do("press BuyHero0");
		Assert.Equal(2, pistol.GetRank());
		Stats stats = Play.Find<Stats>("Game");
		Assert.Equal(1, stats.GetStat("Total Promotions").value);
		Assert.Equal(5, stats.GetStat("Total Upgrades").value);
	}

	[Fact]
	public void Hero_costs_rise_by_level_and_tier() {
		Play.Arena();
		Hero pistol = Hero(0);
		Assert.Equal(45, pistol.GetLevelUpCostForLevel(0));
		Assert.Equal(66, pistol.GetLevelUpCostForLevel(5));
		// Level 100 jumps five tiers: 45 * 4 * 4 * 4 * 7 * 8.
		Assert.Equal(161280, pistol.GetLevelUpCostForLevel(100));
		Assert.Equal(720, pistol.GetUpgradeCostForLevel(10));
		Assert.Equal(Math.Floor(720 * Math.Pow(1.08, 15)), pistol.GetUpgradeCostForLevel(25));
		Assert.Equal(161280 * 9 * 9.25, pistol.GetUpgradeCostForLevel(110));
		// The flak cannon starts one tier up.
		Assert.Equal(180, Hero(1).GetLevelUpCostForLevel(0));
	}

	[Fact]
	public void Each_weapon_chooses_and_damages_its_targets() {
		string prefs = Play.SaveAt(31);
		var hits = new List<Dictionary<BoxEnemy, double>>();
		foreach (var (hero, wait) in new[] { (0, 1f), (1, 0.1f), (2, 0.1f), (4, 5.5f) }) {
			Play.Arena(prefs);
			GoldBank.AddGold(1e5);
			hits.Add(Play.Hits(() => { Play.Do("press BuyHero" + hero); Play.Wait(wait); }));
		}
		// Pistol: several shots, all at one target.
		Assert.Single(hits[0]);
		// Flak: one shot of 22 * 0.4 split over four blocks; spread rifle: 74 * 0.5 over three.
		Assert.Equal(4, hits[1].Count);
		Assert.All(hits[1].Values, d => Assert.Equal(2.2, d, 4));
		Assert.Equal(3, hits[2].Count);
		Assert.All(hits[2].Values, d => Assert.Equal(74 * 0.5 / 3, d, 4));
		// Particle ball: five shots at one target, the fifth times the collider mod 5.
		Assert.Single(hits[3]);
		Assert.Equal(9 * 976 / 0.75, hits[3].Values.Single(), 2);
	}

	[Fact]
	public void Rocket_splashes_a_quarter_on_neighbours_and_half_after_its_booster() {
		// A seed under which the rocket's first target outlives the test.
		UnityEngine.Random.seed = 1;
		Play.Arena(Play.SaveAt(31));
		GoldBank.AddGold(1e9);
		var quarter = Play.Hits(() => { Play.Do("press BuyHero3"); Play.Wait(0.1f); });
		Play.Do("press BuyMultiple");
		Hero rocket = Hero(3);
		for (int i = 0; i < 4; i++)
			Play.Do("press BuyHero3");
		Assert.True(rocket.upgrades[1].IsPurchased());
		var half = Play.Hits(() => Play.Wait(1));

		foreach (var (hits, share) in new[] { (quarter, 0.25), (half, 0.5) }) {
			BoxEnemy target = hits.Keys.OrderBy(b => -hits[b]).First();
			var near = Play.Blocks.Where(b => b != target && (b.transform.localPosition - target.transform.localPosition).sqrMagnitude < 1.1f);
			Assert.NotEmpty(near);
			Assert.Equal(near.Count() + 1, hits.Count);
			foreach (BoxEnemy b in near)
				Assert.Equal(hits[target] * share, hits[b], 3);
		}

		// A splashed neighbour dies while the rocket keeps its target: the rocket still splashes
		// the others, and the pistol, which shoots after it in the heroes' loop, still shoots.
		BoxEnemy kept = half.Keys.OrderBy(b => -half[b]).First();
		BoxEnemy[] neighbours = half.Keys.Where(b => b != kept).ToArray();
		neighbours[0].ApplyDamage(neighbours[0].GetHP());
		Play.Do("press BuyHero0");
		var after = Play.Hits(() => Play.Wait(1));
		Assert.All(neighbours.Skip(1), b => Assert.True(after.ContainsKey(b)));
		Assert.True(after.Values.Sum() - after[kept] * (1 + 0.5 * (neighbours.Length - 1)) > 1);
	}
}
