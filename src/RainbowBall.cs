/*
 * Runs the clickable rainbow ball bonus. Hero changes and arena advances call TrySpawn, which may
 * start a coroutine that shows the ball for a minute. A click pays out gold split across ten
 * pickups. A spawn happens once a timer expires, or by chance while gold is short, and the stored
 * coroutine handle blocks overlapping spawns.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

public class RainbowBall : MonoBehaviour {

	public GameObject goldPrefab;
	public Transform ballT;
	public ParticleSystem ps;
	public Stats stats;

	private Stats.Stat statTotalRainbowBallKills;
	private Animator animator;
	private IEnumerator sendInTheBall;
	private float nextRainbowBallTime = 0f;

	// Use this for initialization
	void Start () 
	{
		animator = GetComponent<Animator>();
		statTotalRainbowBallKills = stats.GetStat("Total Rainbow Ball Kills");
		Heroes.onHeroesChanged.AddListener(OnHeroesChanged);
		Arena.onNextArena.AddListener(OnNextArena);
		animator.SetTrigger("Disabled");
		// The first timed spawn can come five minutes after start.
		nextRainbowBallTime = Time.time + 300;
	}

	IEnumerator SendInTheBallCoroutine()
	{
		animator.SetTrigger("Disabled");
		// Integer Random.Range excludes the maximum, so the delay is 5 to 14 seconds.
		yield return new WaitForSeconds(Random.Range(5, 15));
		animator.SetTrigger("Active");
		yield return new WaitForSeconds(60f);
		// The handle is cleared only after the full minute, so a click does not allow an earlier
		// respawn.
		sendInTheBall = null;
	}

	public void OnRainbowBallClicked()
	{
		SpawnGold();
		animator.SetTrigger("Disabled");
		statTotalRainbowBallKills.value++;
	}

	void SpawnGold()
	{
		double goldValue = Arena.GetRainbowBallGold();
		if (ActiveAbilities.IsAbilityActive(ActiveAbilities.AbilityType.GoldRush))
		{
			goldValue *= 2;
		}
		goldValue *= Heroes.GetGoldFindMultiplier();
		ps.Emit(100);
		// The total is split over ten pieces, each rounded up. For example, 1000 gold with
		// GoldRush and a 1.5 multiplier gives ten pieces of 300.
		goldValue /= 10;
		for (int i = 0; i < 10; i++)
		{
			GameObject go = Instantiate(goldPrefab, ballT.position, ballT.rotation) as GameObject;
			go.transform.rotation = Quaternion.LookRotation(Random.onUnitSphere);
			go.GetComponent<Gold>().goldValue = System.Math.Ceiling(goldValue);
		}
	}

	void OnNextArena()
	{
		TrySpawn();
	}

	void OnHeroesChanged()
	{
		TrySpawn();
	}

	void TrySpawn()
	{
		if (sendInTheBall == null)
		{
			// Spawn after 5-10 minutes
			// chance that you can't afford the next upgrade
			// chance that the rainbow ball spawn
			bool doSpawn = false;
			if (Time.time > nextRainbowBallTime)
			{
				doSpawn = true;
			}
			else if (GoldBank.TotalGold() < (Arena.GetArenaHP()/15) && Random.value < 0.05)
			{
				doSpawn = true;
			}
			if (doSpawn)
			{
				// Integer minutes run from 5 to 9, so the next timed spawn is 300 to 540 seconds
				// away.
				nextRainbowBallTime = Time.time + 60*Random.Range(5, 10);
				sendInTheBall = SendInTheBallCoroutine();
				StartCoroutine(sendInTheBall);
			}
		}
	}
}
