/*
 * Every frame shows one of two panels: the boss timer with one decimal on boss arenas, or
 * otherwise the number of waves left in the arena.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaDisplay : MonoBehaviour {
	public GameObject remainingGO;
	public GameObject bossGO;

	public Text textRemainingValue;
	public Text TextBossValue;

	void Update () {
		Refresh();
	}

	void Refresh() {
		if (Arena.IsBossArena()) {
			remainingGO.SetActive(false);
			bossGO.SetActive(true);
			TextBossValue.text = Arena.GetBossTimeRemaining().ToString("0.0");
		}
		else {
			remainingGO.SetActive(true);
			bossGO.SetActive(false);
			textRemainingValue.text = Arena.GetEnemiesRemaining().ToString();
		}
	}
}
