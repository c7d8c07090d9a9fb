// Stand-in for the game engine (Unity): mouse input, set by the host (the start, tests) instead of a device.
using System.Collections.Generic;

namespace UnityEngine {

	public static class Input {
		internal static readonly HashSet<int> pressed = new HashSet<int>(), down = new HashSet<int>();

		/// <summary>Screen pixels, origin bottom-left. The setter is stand-in only.</summary>
		public static Vector3 mousePosition { get; set; }

		public static bool GetMouseButtonDown(int button) { return down.Contains(button); }

		/// <summary>Stand-in only: GetMouseButtonDown(button) is true during the next Engine.Step only.</summary>
		public static void PressMouseButton(int button) { pressed.Add(button); }
	}
}
