using UnityEngine;

/// <summary>
/// Tweens the world position.
/// </summary>
public class TweenPosition : Tween {
	public Vector3 start;
	public Vector3 end;

	protected override void Apply(float t) {
		transform.position = Vector3.Lerp(start, end, t);
	}
}
