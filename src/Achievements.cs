/*
 * Keeps a fixed table of stat milestones. Each one unlocks once, when its stat's value reaches the
 * goal, and then adds a multiplier, extra click damage or extra critical chance. Awake subscribes
 * to each stat's change event and checks the stat at once. The static getters fold over the
 * unlocked entries of the last instance to Awake, so calling them before any Awake throws a
 * NullReferenceException.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Milestones on the stats that unlock lasting bonuses. Each unlocks once, when its stat reaches
/// the goal. Static accessors go through the last Awake'd instance.
/// </summary>
public class Achievements : MonoBehaviour {
	public class Achievement {
		public string name;
		public string statKey;
		public double goal;
		/// <summary>
		/// Neutral defaults: a multiplier of 1 and additions of 0 leave the totals unchanged for an
		/// entry that grants something else.
		/// </summary>
		public double dpsMultiplier = 1;
		public double clickDamage = 0;
		public double criticalChance = 0;
		public bool unlocked = false;

		public Achievement(string name, string statKey, double goal) {
			this.name = name;
			this.statKey = statKey;
			this.goal = goal;
		}
	}

	public class AchievementEvent : UnityEvent<Achievement> { }

	public static AchievementEvent onAchievementUnlocked = null;
	public Stats stats;
	private Achievement[] achievements;
	private static Achievements instance;

	/// <summary>
	/// Checks the current values at once, so a loaded save unlocks what it has already reached.
	/// </summary>
	void Awake() {
		instance = this;
		// A fresh event is made on each Awake, so listeners added to an earlier event are not
		// carried over.
		onAchievementUnlocked = new AchievementEvent();
		achievements = new Achievement[] {
			new Achievement("100 Blocks Destroyed", "Total Kills", 100) { dpsMultiplier = 1.1 },
			new Achievement("100 Click Pistol Shots", "Total Clicks", 100) { clickDamage = 1 },
			new Achievement("Arena 10 Reached", "Max Arena", 10) { criticalChance = 0.01 },
		};
		foreach (Achievement achievement in achievements) {
			Stats.Stat stat = stats.GetStat(achievement.statKey);
			stat.onStatChanged.AddListener(OnStatChanged);
			OnStatChanged(stat);
		}
	}

	void OnStatChanged(Stats.Stat stat) {
		foreach (Achievement achievement in achievements) {
			// The unlocked flag makes each entry fire at most once, even though its stat keeps
			// changing.
			if (!achievement.unlocked && achievement.statKey == stat.key && stat.value >= achievement.goal) {
				achievement.unlocked = true;
				onAchievementUnlocked.Invoke(achievement);
			}
		}
	}

	public static double GetDPSMultiplier() {
		// The result is a product over unlocked entries: with only the blocks milestone unlocked
		// it is 1 × 1.1 = 1.1, and with none it is 1.
		double result = 1;
		foreach (Achievement achievement in instance.achievements) {
			if (achievement.unlocked) {
				result *= achievement.dpsMultiplier;
			}
		}
		return result;
	}

	public static double GetAdditionalClickDamage() {
		double result = 0;
		foreach (Achievement achievement in instance.achievements) {
			if (achievement.unlocked) {
				result += achievement.clickDamage;
			}
		}
		return result;
	}

	public static double GetAdditionalCriticalChance() {
		double result = 0;
		foreach (Achievement achievement in instance.achievements) {
			if (achievement.unlocked) {
				result += achievement.criticalChance;
			}
		}
		return result;
	}
}
