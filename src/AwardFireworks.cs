/*
 * Static entry points for reward effects, routed through the one instance set in Awake. Bronze and
 * gold play their sound and emit one particle burst, while silver and diamond only emit. Arena
 * uses bronze for a cleared arena and gold for a beaten boss.
 */
using UnityEngine;

public class AwardFireworks : MonoBehaviour {
	public ParticleSystem fireworksBronze;
	public ParticleSystem fireworksSilver;
	public ParticleSystem fireworksGold;
	public ParticleSystem fireworksDiamond;
	public AudioSource audioBronze;
	public AudioSource audioGold;

	private static AwardFireworks instance;

	void Awake() {
		instance = this;
	}

	public static void FireworkBronze() {
		instance.audioBronze.Play();
		instance.fireworksBronze.Emit(1);
	}

	public static void FireworkSilver() {
		instance.fireworksSilver.Emit(1);
	}

	public static void FireworkGold() {
		instance.audioGold.Play();
		instance.fireworksGold.Emit(1);
	}

	public static void FireworkDiamond() {
		instance.fireworksDiamond.Emit(1);
	}
}
