using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Shows a titled message for three seconds. The alert is a child object, so hiding it does not
/// stop the coroutine that runs here.
/// </summary>
public class UIAlerts : MonoBehaviour {
	public GameObject alert;
	public Text textTitle;
	public Text textMessage;

	private IEnumerator hideAlert;

	/// <summary>
	/// A newer message replaces the shown one and restarts the three seconds.
	/// </summary>
	public void ShowMessage(string title, string message) {
		textTitle.text = title;
		textMessage.text = message;
		alert.SetActive(true);

		if (hideAlert != null) {
			StopCoroutine(hideAlert);
		}
		hideAlert = HideAlert();
		StartCoroutine(hideAlert);
	}

	IEnumerator HideAlert() {
		yield return new WaitForSeconds(3);
		alert.SetActive(false);
		hideAlert = null;
	}
}
