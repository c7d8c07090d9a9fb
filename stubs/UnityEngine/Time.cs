// Stand-in for the game engine (Unity): game time. Simulated: each Engine.Step adds a fixed 1/30 s.
namespace UnityEngine {

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get { return Engine.frameTime; } }
		public static float timeScale { get { return 1f; } }
	}
}
