// Stand-in for the asset-bundle scene loader base class: scenes are registered with the engine stand-in, so no bundles.
using System.Collections;
using UnityEngine;

public class BaseLoader : MonoBehaviour {
	/// <summary>There is no bundle manifest to fetch here, so it ends at once.</summary>
	protected IEnumerator Initialize() {
		yield break;
	}

	/// <summary>
	/// Loads the registered scene levelName (the bundle name is not needed). Additive loading is
	/// not needed by the game (SplashLoader passes false), so isAdditive is ignored.
	/// </summary>
	protected IEnumerator LoadLevel(string assetBundleName, string levelName, bool isAdditive) {
		Application.LoadLevel(levelName);
		yield break;
	}
}
