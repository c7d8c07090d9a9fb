/*
 * Runs the arena progression. Each wave spawns BoxEnemy blocks whose HP follows GetArenaHP, laid
 * out from a voxel model or at random, and OnEnemyDeath counts kills until the wave is empty. A
 * cleared wave does one of three things: it restarts the same arena, it advances the arena after
 * ten waves, or, on every fifth arena, it ends a timed boss fight. Update fails the boss when its
 * 30-second timer runs out, and the same arena is then replayed. Other components reach the single
 * instance through static methods and subscribe to the static ArenaEvents, which exist only after
 * Awake. Kill stats are updated here, and ToJson/FromJson save the arena index and the arenas
 * whose time cubes were taken.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Arena : MonoBehaviour {
	public GameObject boxEnemyPrefab;
	public Stats stats;
	public UIAlerts uiAlerts;
	private Stats.Stat totalKills;
	private Stats.Stat totalRedKills;
	private Stats.Stat totalWhiteKills;
	private Stats.Stat totalGoldKills;
	private Stats.Stat totalRainbowKills;
	private Stats.Stat maxArena;
	/// <summary>
	/// maxEnemies and destroyedEnemies count the blocks spawned and killed in the current wave; the
	/// wave ends when they meet.
	/// </summary>
	private int maxEnemies = 0;
	private int destroyedEnemies = 0;
	private double totalArenaHP = 0;
	private float bossStopTimer = 0;
	private bool fightingBoss = false;
	private float bossTimerStoppedAt = 0;
	/// <summary>
	/// Stored as the anti-cheat library's ObscuredInt and read through its int conversion;
	/// numbering starts at 1 here and again after DoTimeWarp.
	/// </summary>
	private ObscuredInt arenaIndex = 1;
	public static ArenaEvent onNextArena = null;
	public static ArenaEvent onMajorBossDestroyed = null;
	public static ArenaEvent onMiniBossDestroyed = null;
	public static ArenaEvent onMajorBossSpawned = null;
	public static ArenaEvent onMiniBossSpawned = null;
	public static ArenaEvent onEnemySpawned = null;
	private static Arena instance;

	/// <summary>
	/// Per arena index, the number of cleared waves (not single blocks); ToJson does not save it,
	/// so a reload starts the count at zero.
	/// </summary>
	private Dictionary<int, int> arenaIndexKills = new Dictionary<int, int>();
	private List<BoxEnemy> boxEnemies = new List<BoxEnemy>();
	public static int availableEnemies = 0;

	/// <summary>
	/// Handle of the queued start, so StartArena can cancel it and only one wave start is pending
	/// at a time.
	/// </summary>
	private IEnumerator startArenaCoroutine;
	private int spawnsWithoutRainbowEnemy = 0;
	private List<int> timeCubesCollectedOnArenas = new List<int>();

	private bool firstPlay = true;

	public class ArenaEvent : UnityEngine.Events.UnityEvent {}

	public static List<BoxEnemy> GetBoxEnemies() {
		return instance.boxEnemies;
	}

	/// <summary>
	/// Every fifth arena is a boss and every tenth a major boss, so arena 20 is major and 15 is
	/// mini.
	/// </summary>
	public static bool IsBossArena() {
		return instance.arenaIndex % 5 == 0;
	}

	public static bool IsMajorBossArena() {
		return instance.arenaIndex % 10 == 0;
	}

	public static bool IsFirstArenaAfterMajorBoss() {
		return instance.arenaIndex % 10 == 1;
	}

	static bool IsFirstEnemy() {		
		if (!instance.arenaIndexKills.ContainsKey(instance.arenaIndex)) {
			return true;
		}
		return instance.arenaIndexKills[instance.arenaIndex] == 0;
	}

	public static int GetCurArenaIndex() {
		return instance.arenaIndex;
	}

	/// <summary>
	/// While no boss is being fought, this returns the value frozen by FinishBossArena or zeroed by
	/// FailBossArena.
	/// </summary>
	public static float GetBossTimeRemaining() {
		if (!instance.fightingBoss) {
			return instance.bossTimerStoppedAt;
		}
		return Mathf.Max(0, instance.bossStopTimer - Time.time);
	}

	public static float GetBossTimeTotal() {
		return 30;
	}

	/// <summary>
	/// Counts remaining waves, not blocks: after 3 cleared waves it shows 7.
	/// </summary>
	public static int GetEnemiesRemaining() {
		if (!instance.arenaIndexKills.ContainsKey(instance.arenaIndex)) {
			return 10;
		}
		return Mathf.Max(0, 10 - instance.arenaIndexKills[instance.arenaIndex]);
	}

	/// <summary>
	/// The events are created here, so listeners must subscribe in Start or later.
	/// </summary>
	void Awake() {
		instance = this;
		onNextArena = new ArenaEvent();
		onMajorBossDestroyed = new ArenaEvent();
		onMajorBossSpawned = new ArenaEvent();
		onMiniBossSpawned = new ArenaEvent();
		onMiniBossDestroyed = new ArenaEvent();
		onEnemySpawned = new ArenaEvent();
	}

	void Start() {
		totalKills = stats.GetStat("Total Kills");
		totalRedKills = stats.GetStat("Total Red Kills");
		totalWhiteKills = stats.GetStat("Total White Kills");
		totalGoldKills = stats.GetStat("Total Gold Kills");
		totalRainbowKills = stats.GetStat("Total Rainbow Kills");
		maxArena = stats.GetStat("Max Arena");
		StartArena();
	}

	public static double GetArenaHP() {
		return GetArenaHP(instance.arenaIndex);
	}

	/// <summary>
	/// Geometric growth plus a linear term, times 10 on boss arenas. Level 1 gives ceil(10) = 10.
	/// Level 2 gives 16 + 10 = 26, replaced by 30. Level 3 gives 45.6, rounded to 46 and replaced
	/// by 50. Level 5 (boss) gives ceil(100 × 1.6^4 + 40) = 696.
	/// </summary>
	public static double GetArenaHP(int level) {
		bool hasBigMultiplier = (level % 5 == 0);

		double a = 10;
		double r = 1.6;
		double s = 10;
		double n = level - 1;

		double hp = Math.Ceiling((hasBigMultiplier ? 10 : 1) * a * Math.Pow(r, n) + (n * s));
		if (hp == 26) {
			hp = 30;
		}
		else if (hp == 46) {
			hp = 50;
		}

		return hp;
	}

	/// <summary>
	/// FailBossArena clears fightingBoss before its first yield, so this fires once per timeout.
	/// </summary>
	void Update() {
		if (fightingBoss) {
			if (Time.time >= bossStopTimer) {
				StartCoroutine(FailBossArena());
			}
		}
	}

	/// <summary>
	/// Cancels any queued start first, so overlapping calls from the finish coroutines cannot spawn
	/// two waves.
	/// </summary>
	void StartArena() {
		if (startArenaCoroutine != null) {
			StopCoroutine(startArenaCoroutine);
			startArenaCoroutine = null;
		}

		startArenaCoroutine = StartArenaCoroutine();
		StartCoroutine(startArenaCoroutine);
	}

	IEnumerator StartArenaCoroutine() {
		maxArena.value = Mathf.Max((int)maxArena.value, arenaIndex);

		// Waits 2 s before the first wave of a session and before the first wave after a major
		// boss.
		if (firstPlay || (IsFirstArenaAfterMajorBoss() && IsFirstEnemy())) {
			firstPlay = false;
			yield return new WaitForSeconds(2.0f);
		}

		if (IsBossArena()) {
			if (IsMajorBossArena()) {
				onMajorBossSpawned.Invoke();
			} else {
				onMiniBossSpawned.Invoke();
			}
			bossStopTimer = Time.time + GetBossTimeTotal();
			fightingBoss = true;
		}
		SpawnEnemy();

		// Reset after spawning; SpawnBlock has already set maxEnemies for the new wave.
		destroyedEnemies = 0;
	}

	/// <summary>
	/// Never true on boss arenas. The chance is 5% until 10 misses, then 5% × floor(misses / 10) ×
	/// 2, so 10–19 misses give 10% and 25 misses give 20%. A hit resets the counter.
	/// </summary>
	bool ShouldSpawnRainbowEnemy() {
		if (arenaIndex % 5 == 0) {
			return false;
		}

		float bonus = 0.05f;
		if (spawnsWithoutRainbowEnemy >= 10) {
			bonus *= Mathf.FloorToInt(spawnsWithoutRainbowEnemy / 10.0f) * 2;
		}

		bool result = UnityEngine.Random.value < bonus;
		if (!result) {
			spawnsWithoutRainbowEnemy++;
		}
		else {
			spawnsWithoutRainbowEnemy = 0;
		}
		return result;
	}

	bool IsVeryFirstEnemy() {
		return arenaIndex == 1 && IsFirstEnemy();
	}

	/// <summary>
	/// Resets the wave totals and asks VoxelLibrary for a model and per-tier counts. It then places
	/// blocks in one of four ways: a single block for the very first enemy, a whole rainbow model,
	/// a tiered voxel layout, or random cells when no model came back. Finally it sorts boxEnemies
	/// and raises onEnemySpawned.
	/// </summary>
	void SpawnEnemy() {
		double arenaHP = GetArenaHP();
		totalArenaHP = 0;
		maxEnemies = 0;

		// On major boss arenas the count range passed on is 100–120 instead of 40–60. The random
		// seed there comes from time warps, the save's unique id and the arena index, so the same
		// values give the same draws.
		int baseBlockCount = (arenaIndex % 10 == 0) ? 100 : 40;
		if (arenaIndex % 10 == 0) {
			UnityEngine.Random.seed = (int)stats.GetStat("Total Time Warps").value + SaveLoad.uniqueId + arenaIndex;
		}

		int[] enemiesRequired = new int[3];
		double totalHP = 0;
		// After this call the method reads enemiesRequired as counts for the three tiers and
		// totalHP as the base HP of a tier-0 block.
		VoxelLibrary.VoxelModel voxelModel = VoxelLibrary.GetVoxelModelForHP(
			arenaHP, enemiesRequired, ref totalHP,
			baseBlockCount, baseBlockCount + 20, arenaIndex
		);

		if (IsVeryFirstEnemy()) {
			Vector3 pos = new Vector3(-3.8f, 2.84f, 0.05f);
			SpawnBlock(pos, totalHP, 0);
		}
		else if (voxelModel != null && ShouldSpawnRainbowEnemy()) {
			// Centers the model on x and z, shifted by half a block, with y left at 0 so it stands
			// on its base; each block's z is then mirrored.
			Vector3 c = voxelModel.size / 2;
			c.y = 0;
			c.x -= 0.5f;
			c.z -= 0.5f;

			for (int i = 0; i < 3; i++) {
				foreach (Vector3 pos in voxelModel.blocks[i]) {
					Vector3 p = pos - c;
					p.z *= -1;
					SpawnBlock(p, totalHP, 3);
				}
			}

		}
		else if (voxelModel != null) {
			Vector3 c = voxelModel.size / 2;
			c.y = 0;
			c.x -= 0.5f;
			c.z -= 0.5f;

			int[] blockCounts = new int[4];

			// A time cube takes the first gold slot and one gold enemy from the count, and gets
			// gold-tier HP (base × 100).
			int timeCubeCounts = ShouldSpawnTimeCube();
			if (timeCubeCounts > 0) {
				Vector3 p = voxelModel.blocks[2][blockCounts[2]] - c;
				p.z *= -1;
				enemiesRequired[2]--;
				blockCounts[2]++;
				var timeCubeHP = totalHP * Math.Pow(10, 2);
				var boxEnemy = SpawnBlock(p, timeCubeHP, 4);
				boxEnemy.timeCubeCount = timeCubeCounts;
				boxEnemy.OnDeath += OnTimeCubeDestroyed;
			}
				
			// First pass: tier i (0 red, 1 white, 2 gold) fills its own block list at base × 10^i
			// HP until its count or its positions run out.
			for (int i = 0; i < 3; i++) {
				double lastHP = totalHP * Math.Pow(10, i);
				while (enemiesRequired[i] > 0 && blockCounts[i] < voxelModel.blocks[i].Length) {
					Vector3 pos = voxelModel.blocks[i][blockCounts[i]] - c;
					pos.z *= -1;
					blockCounts[i]++;
					SpawnBlock(pos, lastHP, i);
					enemiesRequired[i]--;
				}
			}

			// Second pass, gold first: leftover enemies of a tier borrow positions from the other
			// two lists, then from list 3. If no position is left it stays zero, and the enemy is
			// counted off without spawning.
			for (int i = 2; i >= 0; i--) {
				int indexOne = (i + 1) % 3;
				int indexTwo = (i + 2) % 3;
				double lastHP = totalHP * Math.Pow(10, i);
				
				while (enemiesRequired[i] > 0) {
					Vector3 pos = Vector3.zero;
					if (blockCounts[indexOne] < voxelModel.blocks[indexOne].Length) {
						pos = voxelModel.blocks[indexOne][blockCounts[indexOne]] - c;
						blockCounts[indexOne]++;
					}
					else if (blockCounts[indexTwo] < voxelModel.blocks[indexTwo].Length) {
						pos = voxelModel.blocks[indexTwo][blockCounts[indexTwo]] - c;
						blockCounts[indexTwo]++;
					}
					else if(blockCounts[3] < voxelModel.blocks[3].Length) {
						pos = voxelModel.blocks[3][blockCounts[3]] - c;
						blockCounts[3]++;
					}
					pos.z *= -1;
					if (pos != Vector3.zero) {
						SpawnBlock(pos, lastHP, i);
					}
					enemiesRequired[i]--;
				}
			}
		}
		else {
			SpawnRandomBlocks(totalHP, enemiesRequired);
		}

		// Orders by x ascending, then by HP ascending, then by y descending.
		boxEnemies.Sort(delegate(BoxEnemy a, BoxEnemy b) {
			int d = a.transform.localPosition.x.CompareTo(b.transform.localPosition.x);
			if (d == 0) {
				d = a.GetHP().CompareTo(b.GetHP());
				if (d == 0) {
					d = -a.transform.localPosition.y.CompareTo(b.transform.localPosition.y);
				}
			}
			return d;
		});

		onEnemySpawned.Invoke();
	}

	/// <summary>
	/// Returns how many time cubes the wave carries. It gives none below arena 100 or on arenas
	/// already collected since the last time warp, and 10 at arena 100. On later multiples of 5 it
	/// gives floor(((arena − 80) / 25)^1.3) on every multiple of 100, or otherwise on a seeded 25%
	/// roll. Arena 105 gives 1 and arena 200 gives floor(4.8^1.3) = 7.
	/// </summary>
	int ShouldSpawnTimeCube() {
		if (timeCubesCollectedOnArenas.Contains(arenaIndex)) {
			return 0;
		}
		if (arenaIndex < 100) {
			return 0;
		}
		if (arenaIndex == 100) {
			return 10;
		}
		if (arenaIndex % 5 != 0) {
			return 0;
		}
		UnityEngine.Random.seed = SaveLoad.uniqueId + (int)stats.GetStat("Total Time Warps").value + arenaIndex;
		if (arenaIndex % 100 == 0 || UnityEngine.Random.value < 0.25f) {
			return Mathf.FloorToInt(Mathf.Pow((arenaIndex - 80.0f) / 25.0f, 1.3f));
		}
		return 0;
	}

	void OnTimeCubeDestroyed(BoxEnemy target) {
		timeCubesCollectedOnArenas.Add(arenaIndex);
		uiAlerts.ShowMessage("Time Cubes Collected", string.Format("{0} Time Cubes", target.timeCubeCount));
	}

	/// <summary>
	/// Each block adds its HP to totalArenaHP and counts toward maxEnemies, which decides when the
	/// wave ends.
	/// </summary>
	BoxEnemy SpawnBlock(Vector3 pos, double hp, int enemyType) {
		totalArenaHP += hp;
		maxEnemies++;

		var obj = GameObject.Instantiate(boxEnemyPrefab) as GameObject;
		obj.transform.parent = transform;
		obj.transform.localPosition = pos;
		obj.transform.localRotation = Quaternion.identity;

		var boxEnemy = obj.GetComponent<BoxEnemy>();
		boxEnemy.SetMaxHP(hp, enemyType);
		boxEnemy.OnDeath += OnEnemyDeath;

		boxEnemies.Add(boxEnemy);

		return boxEnemy;
	}

	/// <summary>
	/// Cells are whole numbers, with x and z from −3 to 2 and y from 0 to 6 (Range's upper bound is
	/// excluded). Each is redrawn until unused, from 252 possible cells.
	/// </summary>
	void SpawnRandomBlocks(double minHP, int[] enemiesRequired) {
		var positions = new List<Vector3>();

		for (int i = 0; i < 3; i++) {
			double lastHP = minHP * Math.Pow(10, i);
			while (enemiesRequired[i] > 0) {
				Vector3 pos = new Vector3(
					UnityEngine.Random.Range(-3, 3), 
					UnityEngine.Random.Range(0, 7), 
					UnityEngine.Random.Range(-3, 3)
				);

				while (positions.Contains(pos)) {
					pos = new Vector3(
						UnityEngine.Random.Range(-3, 3), 
						UnityEngine.Random.Range(0, 7), 
						UnityEngine.Random.Range(-3, 3)
					);
				}

				positions.Add(pos);

				SpawnBlock(pos, lastHP, i);

				enemiesRequired[i]--;
			}
		}
	}

	/// <summary>
	/// Destroys the remaining blocks and empties the list, so OnEnemyDeath ignores any later deaths
	/// from them.
	/// </summary>
	void ClearEnemy() {
		foreach (var boxEnemy in boxEnemies) {
			if (boxEnemy != null && boxEnemy.gameObject != null) {
				GameObject.Destroy(boxEnemy.gameObject);
			}
		}
		boxEnemies.Clear();
		destroyedEnemies = 0;
	}
		
	void OnEnemyDeath(BoxEnemy target) {
		if (!boxEnemies.Contains(target)) {
			return;
		}
		totalKills.value++;
		switch (target.enemyType) {
			case 0:
				totalRedKills.value++;
				break;
			case 1:
				totalWhiteKills.value++;
				break;
			case 2:
				totalGoldKills.value++;
				break;
			case 3:
				totalRainbowKills.value++;
				break;
		}
		destroyedEnemies++;
		boxEnemies.Remove(target);

		// When the wave is empty, a boss arena finishes at once and a regular arena finishes after
		// its tenth cleared wave; otherwise the next wave starts after 0.5 s.
		if (destroyedEnemies >= maxEnemies) {
			if (!arenaIndexKills.ContainsKey(arenaIndex)) {
				arenaIndexKills.Add(arenaIndex, 0);
			}
			arenaIndexKills[arenaIndex]++;

			if (IsBossArena()) {
				ClearEnemy();
				StartCoroutine(FinishBossArena());
			} else {
				if (arenaIndexKills[arenaIndex] >= 10) {
					ClearEnemy();
					StartCoroutine(FinishRegularArena());
				} else {
					ClearEnemy();
					StartCoroutine(FinishRegularEnemy());
				}
			}
		}
	}

	IEnumerator FinishRegularEnemy() {
		yield return new WaitForSeconds(0.5f);
		StartArena();
	}

	IEnumerator FinishRegularArena() {
		AwardFireworks.FireworkBronze();

		yield return new WaitForSeconds(0.5f);
		arenaIndex++;
		onNextArena.Invoke();
		StartArena();
	}

	/// <summary>
	/// The arena index is unchanged, so the boss arena is replayed.
	/// </summary>
	IEnumerator FailBossArena() {
		bossTimerStoppedAt = 0;
		fightingBoss = false;
		ClearEnemy();

		yield return new WaitForSeconds(0.5f);
		StartArena();
	}

	/// <summary>
	/// Freezes the remaining boss time for display, then waits 3.5 s before advancing.
	/// </summary>
	IEnumerator FinishBossArena() {
		bossTimerStoppedAt = GetBossTimeRemaining();
		fightingBoss = false;

		AwardFireworks.FireworkGold();

		if (arenaIndex % 10 == 0) {
			onMajorBossDestroyed.Invoke();
		}
		else if (arenaIndex % 5 == 0) {
			onMiniBossDestroyed.Invoke();
		}

		yield return new WaitForSeconds(3.5f);

		arenaIndex++;
		onNextArena.Invoke();
		StartArena();
	}

	public static double RemainingArenaHP() {
		double result = 0;
		foreach (var box in instance.boxEnemies) {
			result += box.GetHP();
		}
		return result;
	}

	public static double TotalArenaHP() {
		return instance.totalArenaHP;
	}

	/// <summary>
	/// Resets progress to arena 1 and forgets wave counts and collected time cubes; the Max Arena
	/// stat is kept.
	/// </summary>
	public static void DoTimeWarp() {
		instance.arenaIndex = 1;
		instance.arenaIndexKills.Clear();
		instance.timeCubesCollectedOnArenas.Clear();
	}

	/// <summary>
	/// The non-boss HP curve for the current arena divided by 1.5, so arena 2 gives 30 / 1.5 = 20.
	/// </summary>
	public static double GetRainbowBallGold() {
		double a = 10;
		double r = 1.6;
		double s = 10;
		double n = instance.arenaIndex - 1;

		double hp = Math.Ceiling(a * Math.Pow(r, n) + (n * s));
		if (hp == 26) {
			hp = 30;
		}
		else if (hp == 46) {
			hp = 50;
		}
		return hp / 1.5;
	}

	public JSONObject ToJson() {
		var j = new JSONObject();
		j.AddField("arenaIndex", (int)arenaIndex);
		var arr = new JSONObject(JSONObject.Type.ARRAY);
		j.AddField("timeCubesCollectedOnArenas", arr);
		foreach (var x in timeCubesCollectedOnArenas) {
			arr.Add(x);
		}
		return j;
	}

	/// <summary>
	/// Requires the arenaIndex field; a missing time cube list leaves the list empty.
	/// </summary>
	public void FromJson(JSONObject json) {
		arenaIndex = (int)json["arenaIndex"].n;
		timeCubesCollectedOnArenas.Clear();
		if (json.HasField("timeCubesCollectedOnArenas")) {
			foreach (var x in json["timeCubesCollectedOnArenas"].list) {
				timeCubesCollectedOnArenas.Add((int)x.n);
			}
		}
	}
}
