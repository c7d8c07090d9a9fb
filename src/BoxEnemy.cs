/*
 * One arena block: it holds HP, reports death through OnDeath, drops loot and shows its health
 * through GeometryHealth. Arena calls SetMaxHP right after instantiating it, which sets the type,
 * color and shader. ApplyDamage lowers health; at zero it calls OnDeath, spawns loot and an
 * explosion, and destroys the object.
 */
using UnityEngine;
using System;

public class BoxEnemy : MonoBehaviour {
	public Color[] enemyColors;
	public GameObject goldPrefab;
	public GameObject timeCubePrefab;
	public Shader rainbowShader;
	public Shader timeCubeShader;
	/// <summary>
	/// 0 red, 1 white, 2 gold, 3 rainbow, 4 time cube; enemyColors needs an entry for each type
	/// used.
	/// </summary>
	public int enemyType = 0;
	private GeometryHealth geometryHealth;
	private double maxHealth = 100;
	private double health = 100;
	
	public delegate void OnDeathHandler(BoxEnemy target);
	public OnDeathHandler OnDeath;

	public int targetCount = 0;
	private TweenColor tc;
	private float nextAllowedFlashTime = 0;
    public int timeCubeCount = 0;

	void Awake() {
		geometryHealth = GetComponent<GeometryHealth>();
		tc = GetComponent<TweenColor>();
	}

	// Use this for initialization
	void Start () {
		Refresh();
	}
	
	public bool IsAlive() {
		return health > 0;
	}

	public void ApplyDamage(double damage) {
		if (!IsAlive()) {
			return;
		}
		health -= damage;
		if (health <= 0) {
			// OnDeath runs before the object is destroyed, so Arena removes the block from its
			// list while it still exists.
			if (OnDeath != null) {
				OnDeath(this);
			}
			SpawnGold();
			VirtualPS.SmallExplosion(transform.position);
            Destroy(gameObject);
        }
		else {
			Refresh();
		}
	}

	void SpawnGold() {
		// Coin value is a fifteenth of max HP, doubled during Gold Rush and scaled by the hero
		// multiplier, so 30 HP gives a 2-gold coin with both at their base.
		double averageHP = maxHealth / 15;
		if (ActiveAbilities.IsAbilityActive(ActiveAbilities.AbilityType.GoldRush)) {
			averageHP *= 2;
		}
		averageHP *= Heroes.GetGoldFindMultiplier();

		// Rainbow blocks drop ten coins, each worth ten normal drops. Time cubes drop
		// timeCubeCount cubes worth 1 each, each facing the camera with a slight random tilt.
		if (enemyType == 3) {
			for (int i = 0; i < 10; i++) {
				GameObject go = Instantiate(
					goldPrefab,
					transform.position,
					transform.rotation
				) as GameObject;
				go.transform.rotation = Quaternion.LookRotation(UnityEngine.Random.onUnitSphere);
				go.GetComponent<Gold>().goldValue = Math.Ceiling(averageHP * 10);
			}
		}
		else if (enemyType == 4) {
			for (int i = 0; i < timeCubeCount; i++) {
				GameObject go = Instantiate(
					timeCubePrefab, 
					transform.position, 
					transform.rotation
				) as GameObject;
				go.transform.LookAt(Camera.main.transform);
				go.transform.rotation = Quaternion.Slerp(go.transform.rotation, Quaternion.LookRotation(UnityEngine.Random.onUnitSphere), 0.1f);
				go.GetComponent<TimeCube>().timeCubeValue = 1;
			}
		}
		else {
			GameObject go = Instantiate(
				goldPrefab,
				transform.position,
				transform.rotation
			) as GameObject;
			go.transform.rotation = Quaternion.LookRotation(UnityEngine.Random.onUnitSphere);
			go.GetComponent<Gold>().goldValue = Math.Ceiling(averageHP);
		}
	}

	void Refresh() {
		// Health over max health gives the 0 to 1 fill.
		geometryHealth.SetHealthNormalized((float)(health / maxHealth));
	}

	public void SetMaxHP(double enemyHP, int enemyType) {
		this.maxHealth = enemyHP;
		this.health = enemyHP;
		this.enemyType = enemyType;

		geometryHealth.bodyColor = enemyColors[enemyType];
		geometryHealth.SetupBodyColor();

		if (enemyType == 3) {
			GetComponent<Renderer>().material.shader = rainbowShader;
		}
		else if (enemyType == 4) {
			GetComponent<Renderer>().material.shader = timeCubeShader;
		}
	}

	public double GetHP() {
		return health;
	}

	public void Outline(Color c) {
		tc.startColor = c;
		tc.endColor = c;
		tc.duration = 0;
		tc.Play();
	}

	/// <summary>
	/// Throttled to one flash per 0.2 s.
	/// </summary>
	public void FlashOutline(Color c) {
		if (nextAllowedFlashTime > Time.time) {
			return;
		}
		nextAllowedFlashTime = Time.time + 0.2f;
		tc.startColor = c;
		tc.duration = 0.2f;
		tc.Play();
	}
}
