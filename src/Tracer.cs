using UnityEngine;

/// <summary>
/// A bullet's trail: stretched along its local z from the muzzle to the hit point, shown for a
/// tenth of a second.
/// </summary>
public class Tracer : MonoBehaviour {
	public const float lifetime = 0.1f;
	public Color criticalColor = Color.red;

	public void Shoot(Vector3 from, Vector3 to) {
		transform.position = from;
		transform.LookAt(to);
		Vector3 scale = transform.localScale;
		scale.z = Vector3.Distance(from, to);
		transform.localScale = scale;
		Destroy(gameObject, lifetime);
	}

	/// <summary>
	/// Called before Shoot; colours only this tracer's own material.
	/// </summary>
	public void SetCriticalTracer() {
		GetComponent<Renderer>().material.color = criticalColor;
	}
}
