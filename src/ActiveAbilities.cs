using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

/// <summary>
/// The timed abilities: each is ready, then active for 30 s once activated, then recharges for
/// 300 s. Also counts dimension shifts, the only part that is saved. Static accessors go through
/// the last Awake'd instance.
/// </summary>
public class ActiveAbilities : MonoBehaviour {
	public enum AbilityType {
		AutomaticFire,
		SpreadShots,
		PunchThrough,
		ExplosiveShots,
		Overcharged,
		AugmentedAim,
		GoldRush,
		TeamWork,
		DimensionShift
	}

	public enum AbilityState {
		Ready,
		Active,
		Recharging
	}

	public class Ability {
		public const float activeDuration = 30;
		public const float rechargeDuration = 300;

		public UnityEvent onActivated = new UnityEvent();
		public UnityEvent onRecharging = new UnityEvent();
		private readonly ActiveAbilities owner;
		private readonly AbilityType type;
		private float stateEndTime;

		public Ability(ActiveAbilities owner, AbilityType type) {
			this.owner = owner;
			this.type = type;
		}

		public AbilityState state { get; private set; }

		/// <summary>
		/// Does nothing unless ready. A dimension shift is counted before onActivated, so its
		/// listeners already see the new multiplier.
		/// </summary>
		public void Activate() {
			if (state != AbilityState.Ready) {
				return;
			}
			state = AbilityState.Active;
			stateEndTime = Time.time + activeDuration;
			if (type == AbilityType.DimensionShift) {
				owner.dimensionShifts++;
				owner.stats.GetStat("Total Dimension Shifts").value++;
			}
			onActivated.Invoke();
		}

		/// <summary>
		/// Active turns to recharging (invoking onRecharging), recharging to ready, each when its
		/// time is up.
		/// </summary>
		public void Tick(float now) {
			if (state == AbilityState.Active && now >= stateEndTime) {
				state = AbilityState.Recharging;
				stateEndTime += rechargeDuration;
				onRecharging.Invoke();
			}
			else if (state == AbilityState.Recharging && now >= stateEndTime) {
				state = AbilityState.Ready;
			}
		}
	}

	public Stats stats;
	private Dictionary<AbilityType, Ability> abilities = new Dictionary<AbilityType, Ability>();
	private int dimensionShifts = 0;
	private static ActiveAbilities instance;

	void Awake() {
		instance = this;
		foreach (AbilityType type in System.Enum.GetValues(typeof(AbilityType))) {
			abilities[type] = new Ability(this, type);
		}
	}

	void Update() {
		foreach (Ability ability in abilities.Values) {
			ability.Tick(Time.time);
		}
	}

	public static Ability GetAbility(AbilityType type) {
		return instance.abilities[type];
	}

	public static bool IsAbilityActive(AbilityType type) {
		return GetAbility(type).state == AbilityState.Active;
	}

	public static int GetDimensionShifts() {
		return instance.dimensionShifts;
	}

	/// <summary>
	/// Each dimension shift adds 10% DPS: 3 shifts give 1.3.
	/// </summary>
	public static double GetDimensionShiftMultiplier() {
		return 1 + 0.1 * instance.dimensionShifts;
	}

	public static void DoTimeWarp() {
		instance.dimensionShifts = 0;
	}

	public JSONObject ToJson() {
		JSONObject json = new JSONObject();
		json.AddField("dimensionShifts", dimensionShifts);
		return json;
	}

	public void FromJson(JSONObject json) {
		if (json.HasField("dimensionShifts")) {
			dimensionShifts = (int)json["dimensionShifts"].n;
		}
	}
}
