// Stand-in for the game engine (Unity): game objects, the holders of components in the scene tree.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine {

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformValue;
		internal bool keep;
		bool activeValue = true;

		public string tag = "Untagged";

		public GameObject(string name) : this(name, typeof(Transform)) { }
		internal GameObject(string name, Type transformType) {
			this.name = name;
			transformValue = (Transform)Activator.CreateInstance(transformType, true);
			transformValue.gameObject = this;
			components.Add(transformValue);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return transformValue; } }
		public bool activeSelf { get { return activeValue; } }
		public bool activeInHierarchy {
			get {
				for (Transform t = transformValue; t != null; t = t.parentValue) if (!t.gameObject.activeValue) return false;
				return true;
			}
		}

		/// <summary>Sends OnEnable/OnDisable (and a first Awake) through the subtree whose activity in the hierarchy changes.</summary>
		public void SetActive(bool value) {
			if (activeValue == value) return;
			bool before = activeInHierarchy;
			activeValue = value;
			if (before != activeInHierarchy) Engine.SyncTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>
		/// Adding a Transform subclass (RectTransform) replaces the object's Transform, keeping parent, children and local values.
		/// </summary>
		public Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			if (c is Transform t) {
				t.Replace(transformValue);
				components[0] = transformValue = t;
				return t;
			}
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) if (c is T t && !c.destroyed) return t;
			return default(T);
		}

		/// <summary>Components of this object and its children that are active in the hierarchy.</summary>
		public T[] GetComponentsInChildren<T>() {
			var found = new List<T>();
			Collect(transformValue, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, List<T> found) {
			if (!t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.components) if (c is T x && !c.destroyed) found.Add(x);
			foreach (Transform child in t.children) Collect(child, found);
		}

		/// <summary>The first active object of that name.</summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.objects) if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		/// <summary>
		/// Calls the method of that name (any access) on every behaviour of this object (none when it is inactive). A string
		/// value is turned into the parameter's type; a method without parameters gets none.
		/// </summary>
		public void SendMessage(string methodName, object value) {
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToArray()) {
				if (c.destroyed || !(c is MonoBehaviour)) continue;
				MethodInfo m = Engine.FindMethod(c.GetType(), methodName, -1);
				if (m == null) continue;
				received = true;
				ParameterInfo[] ps = m.GetParameters();
				object[] args = null;
				if (ps.Length == 1) {
					Type pt = ps[0].ParameterType;
					object arg = value;
					if (arg != null && !pt.IsInstanceOfType(arg)) arg = Convert.ChangeType(arg, pt, CultureInfo.InvariantCulture);
					if (arg == null && pt.IsValueType) arg = Activator.CreateInstance(pt);
					args = new object[] { arg };
				}
				Engine.Call(c, m, args);
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
