/*
 * Initializes the base loader, then loads the Arena scene from its asset bundle, letting each step
 * finish first.
 */
using UnityEngine;
using System.Collections;

public class SplashLoader : BaseLoader 
{
	public string sceneAssetBundle = "arena.unity3d";
	public string sceneName = "Arena";
	public bool loadLevelAdditive = false;

	IEnumerator Start() 
	{
		yield return StartCoroutine(Initialize());		
		yield return StartCoroutine(LoadLevel(sceneAssetBundle, sceneName, loadLevelAdditive));
	}
}
