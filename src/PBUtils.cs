using UnityEngine;

public static class PBUtils {
	/// <summary>
	/// The nearest T on the transform or one of its ancestors, else null.
	/// </summary>
	public static T GetComponentInParents<T>(Transform transform) where T : Component {
		for (Transform t = transform; t != null; t = t.parent) {
			T component = t.GetComponent<T>();
			if (component != null) {
				return component;
			}
		}
		return null;
	}
}
