using UnityEngine;

/// <summary>
/// Tweens the local scale.
/// </summary>
public class TweenScale : Tween {
	public Vector3 start = Vector3.one;
	public Vector3 end = Vector3.one;

	protected override void Apply(float t) {
		transform.localScale = Vector3.Lerp(start, end, t);
	}
}
