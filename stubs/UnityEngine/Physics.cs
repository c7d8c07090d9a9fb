// Stand-in for the game engine (Unity): colliders and ray casts. Only boxes, tested exactly; no simulation.
using System.Collections.Generic;

namespace UnityEngine {

	public class Collider : Component { }

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
	}

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity) {
			RaycastHit[] hits = RaycastAll(ray, maxDistance);
			hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
			return hits.Length > 0;
		}

		/// <summary>
		/// Every BoxCollider of an active object, as an oriented box in world space (position, rotation, lossy
		/// scale); nearest first. A ray starting inside a box does not hit it, as in the engine.
		/// </summary>
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity) {
			var hits = new List<RaycastHit>();
			foreach (GameObject go in Engine.objects) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components) {
					if (!(c is BoxCollider box) || box.destroyed) continue;
					Transform t = box.transform;
					Vector3 o = t.InverseTransformPoint(ray.origin);
					Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
					if (!Slabs(o, d, box.size * 0.5f, out float enter)) continue;
					float distance = enter * ray.direction.magnitude;
					if (distance > maxDistance) continue;
					hits.Add(new RaycastHit { point = ray.origin + ray.direction * enter, distance = distance, collider = box });
				}
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		/// <summary>Where the line o + t d enters the box [-half, half] (t >= 0), if it does from outside.</summary>
		static bool Slabs(Vector3 o, Vector3 d, Vector3 half, out float enter) {
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { Mathf.Abs(half.x), Mathf.Abs(half.y), Mathf.Abs(half.z) };
			for (int i = 0; i < 3; i++) {
				if (System.Math.Abs(ds[i]) < 1e-12f) {
					if (os[i] < -hs[i] || os[i] > hs[i]) { enter = 0; return false; }
					continue;
				}
				float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
				if (t1 > near) near = t1;
				if (t2 < far) far = t2;
			}
			enter = near;
			return near <= far && near >= 0;
		}
	}
}
