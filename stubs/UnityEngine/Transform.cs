// Stand-in for the game engine (Unity): transforms and UI rect transforms. Draws nothing; keeps the numbers the scripts read.
using System.Collections.Generic;

namespace UnityEngine {

	/// <summary>Keeps local position, rotation and scale; world values are worked out through the parents on demand.</summary>
	public class Transform : Component {
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos = Vector3.zero, localScl = Vector3.one;
		Quaternion localRot = Quaternion.identity;

		protected Transform() { }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Vector3 position {
			get { return parentValue == null ? localPos : parentValue.TransformPoint(localPos); }
			set { localPos = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentValue == null ? localRot : parentValue.rotation * localRot; }
			set { localRot = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}
		public Vector3 lossyScale { get { return parentValue == null ? localScl : Vector3.Scale(parentValue.lossyScale, localScl); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 inParent = localPos + localRot * Vector3.Scale(localScl, p);
			return parentValue == null ? inParent : parentValue.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 q = (parentValue == null ? p : parentValue.InverseTransformPoint(p)) - localPos;
			q = Quaternion.Inverse(localRot) * q;
			return new Vector3(q.x / localScl.x, q.y / localScl.y, q.z / localScl.z);
		}

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) {
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(dir);
		}

		internal Transform root { get { return parentValue == null ? this : parentValue.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public void SetSiblingIndex(int index) {
			if (parentValue == null) return;
			List<Transform> list = parentValue.children;
			list.Remove(this);
			list.Insert(System.Math.Clamp(index, 0, list.Count), this);
		}

		/// <summary>Keeps the world position, rotation and scale, as the engine does.</summary>
		public Transform parent { get { return parentValue; } set { SetParent(value, true); } }

		public void SetParent(Transform newParent, bool worldPositionStays) {
			if (newParent == parentValue) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			parentValue?.children.Remove(this);
			parentValue = newParent;
			newParent?.children.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
				localScl = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
			}
			if (wasActive != gameObject.activeInHierarchy) Engine.SyncTree(gameObject);
		}

		/// <summary>Takes the place of `old` (AddComponent of a Transform subclass): parent, children and local values.</summary>
		internal void Replace(Transform old) {
			localPos = old.localPos; localRot = old.localRot; localScl = old.localScl;
			parentValue = old.parentValue;
			if (parentValue != null) parentValue.children[parentValue.children.IndexOf(old)] = this;
			children.AddRange(old.children);
			foreach (Transform c in children) c.parentValue = this;
			old.children.Clear();
			old.parentValue = null;
			old.destroyed = true;
		}

		internal void CopyLocal(Transform from) { localPos = from.localPos; localRot = from.localRot; localScl = from.localScl; }
	}

	/// <summary>A UI transform. Its world position counts as screen pixels (screen-space overlay canvas).</summary>
	public class RectTransform : Transform {
		/// <summary>Stand-in: the rect's width and height (the engine's default 100 x 100).</summary>
		public Vector2 sizeDelta = new Vector2(100, 100);

		/// <summary>Centred on the pivot, which stays in the middle here.</summary>
		public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
	}

	public static class RectTransformUtility {
		/// <summary>The camera is ignored: the point is in screen pixels, as for an overlay canvas.</summary>
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) {
			Vector3 local = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
			Rect r = rect.rect;
			return local.x >= r.x && local.x <= r.x + r.width && local.y >= r.y && local.y <= r.y + r.height;
		}
	}
}
