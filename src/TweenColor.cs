using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tweens the colour of the object's Graphic, or else of its Renderer's own material.
/// </summary>
public class TweenColor : Tween {
	public Color startColor = Color.white;
	public Color endColor = Color.white;

	protected override void Apply(float t) {
		Color c = Color.Lerp(startColor, endColor, t);
		Graphic graphic = GetComponent<Graphic>();
		if (graphic != null) {
			graphic.color = c;
		}
		else {
			GetComponent<Renderer>().material.color = c;
		}
	}
}
