// Stand-in for the game engine (Unity), host's side only: scenes, frame loop, messages, coroutines, invokes, destroying, cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine {

	public static class Engine {
		public const float frameTime = 1f / 30f;
		const float epsilon = 1e-4f;

		internal class Invoke { public MonoBehaviour owner; public string method; public float next, rate; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invoke> invokes = new List<Invoke>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static string pendingLoad;
		static List<Component> built;
		static int frame;

		/// <summary>The build index is the order of registration.</summary>
		public static void RegisterScene(string name, Action build) {
			scenes.RemoveAll(s => s.Key == name);
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		/// <summary>
		/// Loads now: destroys every root not kept by DontDestroyOnLoad, runs the builder (no messages while it runs), then
		/// Awake/OnEnable in the order components were added, then OnLevelWasLoaded(index) on the survivors.
		/// </summary>
		public static void LoadScene(string name) {
			int index = scenes.FindIndex(s => s.Key == name);
			if (index < 0) { Debug.LogError("Level '" + name + "' couldn't be loaded: it is not registered"); return; }
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed && go.transform.parentValue == null && !go.keep) DestroyNow(go);
			Compact();
			MonoBehaviour[] survivors = behaviours.ToArray();
			built = new List<Component>();
			try { scenes[index].Value(); } finally {
				List<Component> added = built;
				built = null;
				foreach (Component c in added) if (c is MonoBehaviour mb && !mb.destroyed && mb.gameObject.activeInHierarchy) Sync(mb);
			}
			foreach (MonoBehaviour mb in survivors) {
				if (mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
				MethodInfo m = FindMethod(mb.GetType(), "OnLevelWasLoaded", 1);
				if (m != null) Call(mb, m, new object[] { index });
			}
		}

		/// <summary>One frame: time advances, then Starts, Updates, coroutines, invokes, layout, destroys, a pending load.</summary>
		public static void Step() {
			frame++;
			// Game time advances by exactly 1/30 of a second on each step, whatever time really
			// passes; in Unity, Time.time follows the real time each frame takes.
			Time.time = (float)(frame / 30.0);
			Input.down.Clear();
			Input.down.UnionWith(Input.pressed);
			Input.pressed.Clear();

			while (pendingStart.Count > 0) {
				MonoBehaviour[] starting = pendingStart.ToArray();
				pendingStart.Clear();
				foreach (MonoBehaviour mb in starting) RunStart(mb);
			}
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (!mb.started || mb.destroyed || !mb.enabledValue || !mb.gameObject.activeInHierarchy) continue;
				if (mb.updateCall == null) {
					MethodInfo m = FindMethod(mb.GetType(), "Update", 0);
					mb.updateCall = m == null ? () => { } : m.ReturnType == typeof(void) ? (Action)Delegate.CreateDelegate(typeof(Action), mb, m)
						: () => Call(mb, m, null);
				}
				try { mb.updateCall(); } catch (Exception e) { Debug.LogError(e); }
			}
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				if (frame < c.resumeFrame || Time.time < c.resumeTime - epsilon || (c.waitFor != null && !c.waitFor.done)) continue;
				if (c.waitWww != null) c.waitWww.Wait();
				Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
			foreach (Invoke inv in invokes.ToArray()) {
				if (inv.owner.destroyed || Time.time < inv.next - epsilon) continue;
				inv.next += inv.rate;
				MethodInfo m = FindMethod(inv.owner.GetType(), inv.method, 0);
				if (m != null) Call(inv.owner, m, null);
				else Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
			}
			invokes.RemoveAll(inv => inv.owner.destroyed);
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				// Only CalculateLayoutInputHorizontal is called, and it runs every frame on each
				// enabled, active LayoutGroup. Unity's layout rebuild also runs the vertical pass
				// and the SetLayout calls, and it rebuilds only groups marked for rebuild.
				if (mb is UI.LayoutGroup lg && !lg.destroyed && lg.enabledValue && lg.gameObject.activeInHierarchy) {
					try { lg.CalculateLayoutInputHorizontal(); } catch (Exception e) { Debug.LogError(e); }
				}
			}
			List<KeyValuePair<Object, float>> due = destroyQueue.FindAll(d => Time.time >= d.Value - epsilon);
			destroyQueue.RemoveAll(d => Time.time >= d.Value - epsilon);
			foreach (KeyValuePair<Object, float> d in due) DestroyNow(d.Key);
			Compact();
			Input.down.Clear();
			if (pendingLoad != null) {
				string name = pendingLoad;
				pendingLoad = null;
				LoadScene(name);
			}
		}

		/// <summary>Steps until that much game time has passed.</summary>
		public static void Run(float seconds) {
			int frames = (int)Math.Ceiling(seconds / frameTime - 1e-3);
			for (int i = 0; i < frames; i++) Step();
		}

		/// <summary>Destroys everything (kept objects too, without messages) and forgets scenes, coroutines, invokes, loads.</summary>
		public static void Reset() {
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear(); behaviours.Clear(); pendingStart.Clear(); coroutines.Clear(); invokes.Clear();
			destroyQueue.Clear(); scenes.Clear();
			pendingLoad = null;
			built = null;
			frame = 0;
			Time.time = 0;
			Input.pressed.Clear(); Input.down.Clear();
			Input.mousePosition = Vector3.zero;
			Application.platform = RuntimePlatform.LinuxPlayer;
		}

		// ---- messages ----

		static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>A method of that name (any access, inherited too) with that many parameters (-1: one parameter if there
		/// is such a method, else none).</summary>
		internal static MethodInfo FindMethod(Type type, string name, int parameters) {
			if (methodCache.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(flags)) {
					int n = m.GetParameters().Length;
					if (m.Name == name && (n == parameters || (parameters < 0 && n <= 1)) && (found == null || n > found.GetParameters().Length)) found = m;
				}
			}
			methodCache[(type, name, parameters)] = found;
			return found;
		}

		/// <summary>Calls a script's method; an exception is logged and the game goes on, as in the engine.</summary>
		internal static object Call(Object target, MethodInfo m, object[] args) {
			try { return m.Invoke(target, args); } catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
			return null;
		}

		static void Message(MonoBehaviour mb, string name) {
			MethodInfo m = FindMethod(mb.GetType(), name, 0);
			if (m != null) Call(mb, m, null);
		}

		/// <summary>A component was added: its messages now, or after the scene builder returns.</summary>
		internal static void Added(Component c) {
			if (c is MonoBehaviour mb) behaviours.Add(mb);
			if (built != null) built.Add(c);
			else if (c is MonoBehaviour m && c.gameObject.activeInHierarchy) Sync(m);
		}

		/// <summary>
		/// Brings a behaviour's messages in line with its state: Awake once when first active in the hierarchy, OnEnable when
		/// active and enabled (queuing Start once), OnDisable when that ends; leaving the hierarchy stops its coroutines.
		/// </summary>
		internal static void Sync(MonoBehaviour mb) {
			if (built != null || mb.destroyed) return;
			if (!mb.gameObject.activeInHierarchy) {
				StopCoroutines(mb);
				if (mb.enableSent) { mb.enableSent = false; Message(mb, "OnDisable"); }
				return;
			}
			if (!mb.awoken) {
				mb.awoken = true;
				Message(mb, "Awake");
				if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			}
			if (mb.enabledValue && !mb.enableSent) {
				mb.enableSent = true;
				if (!mb.startQueued) { mb.startQueued = true; pendingStart.Add(mb); }
				Message(mb, "OnEnable");
			} else if (!mb.enabledValue && mb.enableSent) {
				mb.enableSent = false;
				Message(mb, "OnDisable");
			}
		}

		internal static void SyncTree(GameObject go) {
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb) Sync(mb);
			foreach (Transform child in go.transform.children.ToArray()) SyncTree(child.gameObject);
		}

		/// <summary>Start runs once, before the first Update; one that is not enabled yet waits.</summary>
		static void RunStart(MonoBehaviour mb) {
			if (mb.destroyed || mb.started) return;
			if (!mb.enabledValue || !mb.gameObject.activeInHierarchy) { mb.startQueued = false; return; }
			mb.started = true;
			MethodInfo m = FindMethod(mb.GetType(), "Start", 0);
			if (m != null && Call(mb, m, null) is IEnumerator routine) mb.StartCoroutine(routine);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			var c = new Coroutine { owner = owner, routine = routine };
			Advance(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}

		/// <summary>Runs to the next yield and works out when to go on; a finished coroutine resumes those waiting on it.</summary>
		static void Advance(Coroutine c) {
			bool more;
			try { more = c.routine.MoveNext(); } catch (Exception e) { Debug.LogError(e); more = false; }
			if (c.done) return;
			if (!more) {
				c.done = true;
				foreach (Coroutine w in coroutines.ToArray()) if (w.waitFor == c && !w.done && !w.owner.destroyed && w.owner.gameObject.activeInHierarchy) Advance(w);
				return;
			}
			object y = c.routine.Current;
			c.resumeFrame = frame + 1;
			c.resumeTime = 0;
			c.waitFor = null;
			c.waitWww = null;
			if (y is WaitForSeconds s) c.resumeTime = Time.time + s.seconds;
			else if (y is WWW www) c.waitWww = www;
			else if (y is Coroutine co) { c.waitFor = co; c.resumeFrame = frame; }
		}

		internal static void StopCoroutines(MonoBehaviour mb) {
			foreach (Coroutine c in coroutines) if (c.owner == mb) c.done = true;
		}

		// ---- destroying ----

		static void DestroyNow(Object obj) {
			if (obj.destroyed) return;
			if (obj is GameObject go) {
				go.transform.parentValue?.children.Remove(go.transform);
				go.transform.parentValue = null;
				DestroyTree(go);
			} else if (obj is Component c) {
				Disappear(c);
				c.gameObject.components.Remove(c);
			}
		}

		static void DestroyTree(GameObject go) {
			foreach (Component c in go.components.ToArray()) Disappear(c);
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
			go.destroyed = true;
		}

		/// <summary>
		/// Sends OnDisable and stops coroutines but never sends OnDestroy, which Unity sends to
		/// each destroyed behaviour.
		/// </summary>
		static void Disappear(Component c) {
			if (c is MonoBehaviour mb) {
				if (mb.enableSent) { mb.enableSent = false; Message(mb, "OnDisable"); }
				StopCoroutines(mb);
			}
			c.destroyed = true;
		}

		static void Compact() {
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		// ---- Instantiate ----

		static readonly HashSet<Type> ownProperties = new HashSet<Type> {
			typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform)
		};

		/// <summary>
		/// Clones the GameObject hierarchy: new components of the same classes with public fields (and the stand-in classes'
		/// public get/set properties) copied, references into the hierarchy pointing at the clones. The clone is a root.
		/// </summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (!source) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> added = built;
			built = new List<Component>();
			GameObject root;
			try {
				root = CloneTree(source, null, map);
				foreach (KeyValuePair<Object, Object> pair in map) if (pair.Key is Component c) CopyMembers(c, (Component)pair.Value, map);
			} finally {
				if (added != null) added.AddRange(built);
				built = added;
			}
			if (position.HasValue) root.transform.localPosition = position.Value;
			if (rotation.HasValue) root.transform.localRotation = rotation.Value;
			if (built == null && root.activeInHierarchy) {
				foreach (KeyValuePair<Object, Object> pair in map) if (pair.Value is MonoBehaviour mb && mb.gameObject.activeInHierarchy) Sync(mb);
			}
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			var go = new GameObject(source.name, source.transform.GetType()) { tag = source.tag };
			if (!source.activeSelf) go.SetActive(false);
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.CopyLocal(source.transform);
			if (parent != null) { go.transform.parentValue = parent; parent.children.Add(go.transform); }
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				if (c is Behaviour b) ((Behaviour)copy).enabledValue = b.enabledValue;
				go.components.Add(copy);
				map[c] = copy;
				Added(copy);
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyMembers(Component from, Component to, Dictionary<Object, Object> map) {
			Type type = from.GetType();
			// Only public fields are copied, and only arrays get copies of their own, so lists and
			// other reference values are shared with the original. Unity's Instantiate copies
			// serialized fields instead: these include private fields marked SerializeField and
			// leave out public fields of types it cannot serialize, and nested serializable
			// objects and lists get copies of their own.
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				if (!f.IsLiteral) f.SetValue(to, Remap(f.GetValue(from), map));
			}
			foreach (PropertyInfo p in type.GetProperties(BindingFlags.Instance | BindingFlags.Public)) {
				if (p.DeclaringType.Assembly != typeof(Engine).Assembly || ownProperties.Contains(p.DeclaringType)) continue;
				if (p.GetIndexParameters().Length > 0 || p.GetSetMethod() == null || p.GetGetMethod() == null) continue;
				p.SetValue(to, Remap(p.GetValue(from), map));
			}
		}

		/// <summary>Objects inside the clone map to their clones; arrays are new copies; events new and empty.</summary>
		static object Remap(object value, Dictionary<Object, Object> map) {
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out Object clone) ? clone : o;
			if (value is UnityEventBase) return Activator.CreateInstance(value.GetType(), true);
			if (value is Array a) return a.Clone();
			return value;
		}
	}
}
