using UnityEngine;

/// <summary>
/// Tweens the local rotation between two sets of Euler angles, each angle on its own.
/// </summary>
public class TweenRotation : Tween {
	public Vector3 start;
	public Vector3 end;

	protected override void Apply(float t) {
		transform.localRotation = Quaternion.Euler(Vector3.Lerp(start, end, t));
	}
}
