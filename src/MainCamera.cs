/*
 * Renders nothing for the camera's first frame, then restores every layer one frame later.
 */
using UnityEngine;
using System.Collections;

public class MainCamera : MonoBehaviour {

	private Camera mainCam;
	// Use this for initialization
	IEnumerator Start () 
	{
		mainCam = GetComponent<Camera>();
		mainCam.cullingMask = 0;
		yield return 0;
		mainCam.cullingMask = -1;
	}
}
