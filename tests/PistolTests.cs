using System;
using System.Globalization;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class PistolTests {
	// Seeds the engine's generator so the next shot's roll is (or is not) under the crit chance.
	static void SeedCritical(bool critical) {
		int seed = 0;
		do {
			Random.seed = ++seed;
		} while (Random.value < Skills.GetCriticalChance() != critical);
		Random.seed = seed;
	}

	static void MoveTo(Vector3 world) {
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		Play.Do(string.Format(CultureInfo.InvariantCulture, "move {0} {1}", p.x, p.y));
	}

	[Fact]
	public void Click_damages_the_block_under_it_and_a_critical_shakes_the_hud() {
		// Arena 10 reached unlocks the 1% critical chance achievement.
		Play.Arena(Play.Saved("{\"Arena\":{\"arenaIndex\":1},\"Stats\":{\"Max Arena\":\"10\"}}"));
		BoxEnemy block = Play.Blocks[0];
		SeedCritical(false);
		Play.Click(block.transform.position);
		Assert.Equal(9, block.GetHP());
		Assert.Equal(1, Play.Stat("Total Clicks"));

		Play.Do("click 100 360");
		Assert.Equal(9, block.GetHP());
		Assert.Equal(1, Play.Stat("Total Clicks"));

		SeedCritical(true);
		Play.Click(block.transform.position);
		Assert.Equal(4, block.GetHP());
		Assert.Equal(1, Play.Stat("Total Critical Strikes"));
		Transform hud = GameObject.Find("HUD").transform;
		Assert.NotEqual(Vector3.zero, hud.localPosition);
		Play.Wait(0.6f);
		Assert.Equal(Vector3.zero, hud.localPosition);
	}

	[Fact]
	public void Gold_reaches_the_bank_by_itself_or_sooner_under_the_cursor() {
		// A boss arena never spawns a rainbow group, so its white blocks are sure.
		Play.Arena(Play.SaveAt(5));
		BoxEnemy[] whites = Play.Blocks.FindAll(b => b.enemyType == 1).ToArray();
		Assert.Equal(100, whites[0].GetHP());
		whites[0].ApplyDamage(100);
		Play.Wait(3.7f);
		Assert.Equal("0", Play.Text("TotalGold"));
		Play.Wait(0.1f);
		Assert.Equal("7", Play.Text("TotalGold"));

		whites[1].ApplyDamage(100);
		Play.Wait(0.3f);
		MoveTo(Object.FindObjectOfType<Gold>().transform.position);
		Play.Wait(0.6f);
		Assert.Equal("14", Play.Text("TotalGold"));
	}

	[Fact]
	public void Rainbow_ball_comes_after_its_time_and_a_click_gives_gold() {
		Play.Arena();
		GoldBank.AddGold(100);
		Animator ball = Play.Find<Animator>("RainbowBallRoot");
		Play.NextArena();
		Play.Wait(15);
		Assert.Equal("Disabled", ball.lastTrigger);

		Play.Wait(300);
		Play.NextArena();
		Play.Wait(4.5f);
		Assert.Equal("Disabled", ball.lastTrigger);
		Play.Wait(10);
		Assert.Equal("Active", ball.lastTrigger);

		// The Active clip has flown it in front of the blocks; Disabled takes it away again.
		Vector3 at = ball.transform.position;
		double gold = GoldBank.TotalGold();
		Play.Click(at);
		Assert.Equal(1, Play.Stat("Total Rainbow Ball Kills"));
		Play.Wait(4);
		// Arena 3: 50 / 1.5 gold in ten pickups of ceil(3.33).
		Assert.Equal(gold + 40, GoldBank.TotalGold());
		Play.Click(at);
		Assert.Equal(1, Play.Stat("Total Rainbow Ball Kills"));
	}
}
