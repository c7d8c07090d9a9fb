/*
 * Shows load progress for the Arena scene. Once the scene is streamed in and BrandManager reports
 * ready, it swaps the bar for a play button that fades the splash out and loads Arena.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Splash : MonoBehaviour 
{
	public Scrollbar progressBar;
	public Button playButton;
	public Animator splashAnimator;
	public UIProfile uiProfile;

	// Use this for initialization
	void Start () 
	{
		playButton.onClick.AddListener(OnClickPlay);
	}
	
	// Update is called once per frame
	void Update () 
	{
		float loadProgress = Application.GetStreamProgressForLevel("Arena");
		progressBar.size = loadProgress;
		if (loadProgress >= 1 && BrandManager.IsReady())
		{
			playButton.gameObject.SetActive(true);
			progressBar.gameObject.SetActive(false);
			// Disabling the component stops Update polling after the button appears.
			enabled = false;
		}
	}

	void OnClickPlay()
	{
		// Removing the listener stops repeat clicks from starting a second load.
		playButton.onClick.RemoveListener(OnClickPlay);
		StartCoroutine(LoadLevelDelayed());
		uiProfile.Hide();
	}

	IEnumerator LoadLevelDelayed()
	{
		splashAnimator.SetTrigger("Disappear");
		yield return new WaitForSeconds(1f);
		Application.LoadLevel("Arena");
	}
}
