// Stand-in for the game engine (Unity): what a coroutine may yield. The frame loop in Engine.cs resumes them.
using System.Collections;

namespace UnityEngine {

	public class YieldInstruction { }

	/// <summary>A running coroutine; yielding it waits until it ends.</summary>
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int resumeFrame;
		internal float resumeTime;
		internal Coroutine waitFor;
		internal WWW waitWww;

		internal Coroutine() { }
	}

	/// <summary>Waits that many seconds of game time (at least one frame).</summary>
	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
