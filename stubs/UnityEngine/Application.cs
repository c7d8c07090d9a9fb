// Stand-in for the game engine (Unity): the application, level loading and the web page calls (printed; there is no page).
using System.Linq;

namespace UnityEngine {

	public enum RuntimePlatform { LinuxPlayer = 13, WebGLPlayer = 17 }

	public static class Application {
		/// <summary>LinuxPlayer unless the host (tests) sets another.</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		/// <summary>A desktop player has no page address.</summary>
		public static string absoluteURL { get { return ""; } }

		/// <summary>The scene loads at the end of the current frame.</summary>
		public static void LoadLevel(string name) { Engine.pendingLoad = name; }

		/// <summary>Every registered scene is fully there.</summary>
		public static float GetStreamProgressForLevel(string levelName) {
			return Engine.scenes.Any(s => s.Key == levelName) ? 1 : 0;
		}

		public static void ExternalEval(string script) { System.Console.WriteLine("ExternalEval: " + script); }

		public static void ExternalCall(string functionName, params object[] args) {
			System.Console.WriteLine("ExternalCall: " + functionName + "(" + string.Join(", ", args) + ")");
		}
	}
}

namespace UnityEngine.SceneManagement {
	/// <summary>The scripts import this namespace but call nothing from it.</summary>
	internal static class SceneManager { }
}
