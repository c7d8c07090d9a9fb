using UnityEngine;

/// <summary>
/// Timing shared by the tweens: Play starts from the start value and Update moves to the end value
/// over duration seconds of game time, then stops. A duration of 0 sets the end value at once.
/// </summary>
public abstract class Tween : MonoBehaviour {
	public float duration = 0.5f;
	private float startTime;
	private bool playing = false;

	public void Play() {
		startTime = Time.time;
		playing = true;
		Step();
	}

	void Update() {
		if (playing) {
			Step();
		}
	}

	void Step() {
		float t = (duration > 0) ? (Time.time - startTime) / duration : 1;
		if (t >= 1) {
			playing = false;
			t = 1;
		}
		Apply(t);
	}

	/// <summary>
	/// Sets the value a fraction t (0 to 1) of the way from start to end.
	/// </summary>
	protected abstract void Apply(float t);
}
