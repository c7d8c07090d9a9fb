/*
 * Follows the arena's progress visually. On each new arena it picks a theme from arenaInfos,
 * triggers its animation, sets the pistol material's cube map and shows the theme name. After a
 * major boss it fades a black overlay in and out, and each critical hit shakes shakeTransform. It
 * subscribes in Start to events that Arena and ClickerPistol create in Awake, and applies the
 * first theme at once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class ArenaBackground : MonoBehaviour {
	[Serializable]
	public class ArenaInfo {
		public string triggerName;
		public string name;
		public Cubemap cubemap;
		public Sprite thumbnail;
	}

	public ArenaInfo[] arenaInfos;
	public Material pistolMaterial;
	public Text textArenaName;
	public Image blackOverlay;
	public Transform shakeTransform;
	private IEnumerator shakeIt = null;

	private Animator animator;

	void Awake() {
		animator = GetComponent<Animator>();
	}

	// Use this for initialization
	void Start () {
		Arena.onNextArena.AddListener(OnNextArena);
		Arena.onMajorBossDestroyed.AddListener(OnMajorBossDestroyed);
		ClickerPistol.onCriticalHit.AddListener(OnCriticalHit);
		OnNextArena();
	}

	void OnNextArena() {
		// Ten arenas share a theme, wrapping around the array: arenas 1–10 use entry 0 and arenas
		// 11–20 use entry 1.
		int index = Mathf.FloorToInt((Arena.GetCurArenaIndex() - 1) / 10.0f);
		index %= arenaInfos.Length;
		animator.SetTrigger(arenaInfos[index].triggerName);
		pistolMaterial.SetTexture("_CubeMap", arenaInfos[index].cubemap);
		textArenaName.text = arenaInfos[index].name;
	}

	void OnMajorBossDestroyed() {
		StartCoroutine(FadeOutIn());
	}

	/// <summary>
	/// Fades to black over 1.5 s and holds until the 4 s mark. It then crossfades the tint back to
	/// white over 1.5 s and hides the overlay.
	/// </summary>
	IEnumerator FadeOutIn() {
		blackOverlay.enabled = true;
		blackOverlay.CrossFadeColor(new Color(0, 0, 0, 1), 1.5f, true, false);

		yield return new WaitForSeconds(4);
		blackOverlay.CrossFadeColor(new Color(1, 1, 1, 1), 1.5f, true, false);

		yield return new WaitForSeconds(1.5f);
		blackOverlay.enabled = false;
	}

	/// <summary>
	/// A new hit cancels the running shake and starts a fresh one.
	/// </summary>
	void OnCriticalHit() {
		if (shakeIt != null) {
			StopCoroutine(shakeIt);
			shakeIt = null;
		}

		shakeIt = ShakeIt(0.5f);
		StartCoroutine(shakeIt);
	}

	IEnumerator ShakeIt(float duration) {
		var progress = 1.0f;
		var startTime = Time.time;
		var endTime = startTime + duration;
		// progress falls from 1 to 0 over the duration, and squaring it eases the offset down; the
		// offset peaks at 20 times the noise value.
		while (progress > 0) {
			var noiseX = Simplex.Noise(Time.time * 10, 0, 0) - 0.5f;
			var noiseY = Simplex.Noise(0, Time.time * 10, 0) - 0.5f;
			float fadeout = progress * progress;
			shakeTransform.localPosition = new Vector3(noiseX, noiseY, 0) * fadeout * 20;
			yield return 0;
			progress = (endTime - Time.time) / duration;
		}

		shakeTransform.localPosition = Vector3.zero;
	}
}
