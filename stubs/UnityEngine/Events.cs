// Stand-in for the game engine (Unity): events with runtime listeners. Calls the listeners; nothing else.
using System.Collections.Generic;

namespace UnityEngine.Events {

	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>
	/// Listeners kept in order of adding. Invoke calls a snapshot of them, so a listener may remove itself
	/// or add others while the event runs (those take part from the next Invoke on).
	/// </summary>
	public abstract class UnityEventBase {
		protected readonly List<System.Delegate> listeners = new List<System.Delegate>();

		protected void Add(System.Delegate d) { if (d != null) listeners.Add(d); }
		protected void Remove(System.Delegate d) { listeners.RemoveAll(x => x.Equals(d)); }
		protected System.Delegate[] Snapshot() => listeners.ToArray();
	}

	public class UnityEvent : UnityEventBase {
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() {
			foreach (UnityAction call in Snapshot()) call();
		}
	}

	public class UnityEvent<T0> : UnityEventBase {
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void Invoke(T0 arg0) {
			foreach (UnityAction<T0> call in Snapshot()) call(arg0);
		}
	}
}
