// Stand-in for the game engine (Unity): the screen, a fixed 1280 x 720 pixels. Nothing is drawn.
namespace UnityEngine {

	public static class Screen {
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}
}
