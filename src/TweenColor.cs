using UnityEngine;

/// <summary>
/// Tweens the colour of its Renderer's own material, taken once in Awake.
/// </summary>
public class TweenColor : Tween {
	public Color startColor = Color.white;
	public Color endColor = Color.white;
	private Material material;

	void Awake() {
		material = GetComponent<Renderer>().material;
	}

	protected override void Apply(float t) {
		material.color = Color.Lerp(startColor, endColor, t);
	}
}
