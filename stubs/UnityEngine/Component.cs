// Stand-in for the game engine (Unity): components, behaviours and scripts (coroutines, invokes, messages).
using System;
using System.Collections;

namespace UnityEngine {

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transformValue; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component {
		internal bool enabledValue = true;

		/// <summary>Changing it on an active object sends OnEnable or OnDisable.</summary>
		public bool enabled {
			get { return enabledValue; }
			set {
				if (enabledValue == value) return;
				enabledValue = value;
				if (this is MonoBehaviour mb && gameObject.activeInHierarchy) Engine.Sync(mb);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started, enableSent, startQueued;
		internal Action updateCall;

		/// <summary>Runs the routine at once to its first yield; it then goes on in the frame loop.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return Engine.StartCoroutine(this, routine);
		}

		public void StopCoroutine(IEnumerator routine) {
			foreach (Coroutine c in Engine.coroutines) if (c.owner == this && c.routine == routine) c.done = true;
		}

		/// <summary>Calls the method (by name, any access) after `time` seconds of game time, then every `repeatRate` seconds.</summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Engine.invokes.Add(new Engine.Invoke { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
		}
	}
}
