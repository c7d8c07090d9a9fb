using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ArenaTests {
	[Fact]
	public void Cleared_groups_count_down_and_advance_the_arena_and_its_scenery() {
		Play.Arena();
		Assert.Equal("10", Play.Text("RemainingValue"));
		BoxEnemy block = Play.Blocks[0];
		Mesh mesh = block.GetComponent<MeshFilter>().mesh;
		Assert.Equal(0.4f, mesh.vertices[4].y, 3);
		block.ApplyDamage(4);
		Play.Wait(0.1f);
		Assert.Equal("6 HP", Play.Text("WaveHPText"));
		// Health 0.6 lowers the top faces from 0.4 to (0.6 - 0.5) * 0.8.
		Assert.Equal(0.08f, mesh.vertices[4].y, 3);
		Assert.Equal(0.08f, mesh.vertices[12].y, 3);
		Play.ClearGroup();
		Play.Wait(0.6f);
		Assert.Equal("9", Play.Text("RemainingValue"));

		Play.NextArena();
		Assert.Equal(2, Arena.GetCurArenaIndex());
		Assert.Equal("10", Play.Text("RemainingValue"));
		Assert.Equal(2, Play.Find<Stats>("Game").GetStat("Max Arena").value);
		Assert.Equal(1, Play.Find<ParticleSystem>("Bronze").emitted);
		Assert.Equal("Training Grounds", Play.Text("ArenaName"));

		while (Arena.GetCurArenaIndex() < 11)
			Play.NextArena();
		Assert.Equal("Desert Outpost", Play.Text("ArenaName"));
	}

	[Fact]
	public void Groups_take_the_shape_of_a_fitting_model_or_else_random_cells() {
		// A seed whose roll spawns no rainbow group (that one would fill every cell).
		UnityEngine.Random.seed = 1;
		Play.Arena(Play.SaveAt(2));
		// Cube10's first three red cells, centred on x and z, z mirrored.
		Assert.Equal(new[] { new Vector3(-1, 0, 1), new Vector3(-1, 0, 0), new Vector3(0, 0, 1) }, Play.Blocks.Select(b => b.transform.localPosition));

		// Arena 6 needs 15 blocks: no model has 15 to 25, so they go to random cells.
		Play.Arena(Play.SaveAt(6));
		Assert.Equal(15, Play.Blocks.Count);

		Play.Arena(Play.SaveAt(10));
		Assert.Equal(111, Play.Blocks.Count);
		// 10_Titan's 56 red cells, among them its top and two corners of its base.
		List<Vector3> reds = Play.Blocks.FindAll(b => b.enemyType == 0).Select(b => b.transform.localPosition).ToList();
		Assert.Equal(56, reds.Count);
		foreach (Vector3 cell in new[] { new Vector3(0, 4, 0), new Vector3(2, 0, 2), new Vector3(-2, 0, -2) })
			Assert.Contains(cell, reds);
	}

	[Fact]
	public void Arena_hp_grows_with_the_bumps_and_the_boss_multiplier() {
		Assert.Equal(30, Arena.GetArenaHP(2));
		Assert.Equal(50, Arena.GetArenaHP(3));
		Assert.Equal(696, Arena.GetArenaHP(5));
	}

	[Fact]
	public void Boss_timer_failing_restarts_the_arena_and_a_win_keeps_the_time_left() {
		Play.Arena(Play.SaveAt(5));
		Assert.Equal("29.5", Play.Text("BossValue"));
		BoxEnemy first = Play.Blocks[0];

		Play.Wait(30.5f);
		Assert.Equal(5, Arena.GetCurArenaIndex());
		Assert.Equal("29.5", Play.Text("BossValue"));
		Assert.NotEmpty(Play.Blocks);
		Assert.DoesNotContain(first, Play.Blocks);

		Play.Wait(10);
		float left = Arena.GetBossTimeRemaining();
		Play.ClearGroup();
		Play.Wait(4);
		Assert.Equal(6, Arena.GetCurArenaIndex());
		Assert.InRange(left, 19, 20);
		Assert.Equal(left, Arena.GetBossTimeRemaining());
	}

	[Fact]
	public void Time_cube_block_drops_ten_cubes_once_per_arena() {
		Play.Arena(Play.SaveAt(100));
		BoxEnemy cube = Play.Blocks.Single(b => b.enemyType == 4);
		cube.ApplyDamage(cube.GetHP());
		Assert.Equal("Time Cubes Collected", Play.Text("AlertTitle"));
		Assert.Equal("10 Time Cubes", Play.Text("AlertMessage"));
		Play.Wait(2.9f);
		Assert.NotNull(GameObject.Find("Alert"));
		Play.Wait(0.2f);
		Assert.Null(GameObject.Find("Alert"));
		Play.Wait(1);
		Assert.Equal(10, Play.Find<NewGamePlus>("Game").GetTimeCubesReward());

		// Let the boss time run out: the same arena spawns again, without a cube.
		Play.Wait(30);
		Assert.Equal(100, Arena.GetCurArenaIndex());
		Assert.NotEmpty(Play.Blocks);
		Assert.DoesNotContain(Play.Blocks, b => b.enemyType == 4);
	}
}
