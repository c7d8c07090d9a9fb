/*
 * Works out where a web build is hosted. Awake runs page JavaScript that sends the document domain
 * and referrer back to OnPageLoaded, which sets the static playerDomain. If no answer comes within
 * 1 s it becomes Unknown, which IsLite reports. The object survives scene loads and must be named
 * BrandManager to receive the message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class BrandManager : MonoBehaviour {
	public enum PlayerDomain : byte {
		TimeClickers,
		Kongregate,
		NPlay,
		Unknown,
		Uninitialized
	}

	private static PlayerDomain playerDomain = PlayerDomain.Uninitialized;
	public List<string> validDomains = new List<string>();

	public static PlayerDomain GetPlayerDomain() {
		return playerDomain;
	}

	public static bool IsReady() {
		return playerDomain != PlayerDomain.Uninitialized;
	}

	public static bool IsLite() {
		return playerDomain == PlayerDomain.Unknown;
	}

	
	void Awake () {
        DontDestroyOnLoad(this.gameObject);
		if (Application.platform == RuntimePlatform.WebGLPlayer) {
			Application.ExternalEval("SendMessage(\"BrandManager\", \"OnPageLoaded\", document.domain+\"|\"+document.referrer);");
		}
		else {
			Application.ExternalEval("var unity = (typeof u != 'undefined' ) ? u.getUnity() : kongregateUnitySupport.getUnityObject();unity.SendMessage(\"BrandManager\", \"OnPageLoaded\", document.domain+\"|\"+document.referrer);");
		}
		StartCoroutine(CheckIFrameFailedToRespond());
	}
	
	/// <summary>
	/// Both the page's own domain and the referrer must be in validDomains. Two referrer domains
	/// map to their own members, and any other valid pair maps to the first member. Anything else,
	/// including a message without exactly one separator, gives Unknown.
	/// </summary>
	void OnPageLoaded(string domainAndReferrer) {
		var parts = domainAndReferrer.Split('|');
		if (parts.Length == 2) {
			// Adds a scheme because GetDomain answers "unknown" for strings without one.
			if (!parts[0].StartsWith("http")) {
				parts[0] = "http://" + parts[0];
			}
			string ourDomain = DomainHelper.GetDomain(parts[0]);
			string referrer = DomainHelper.GetDomain(parts[1]);

			if (validDomains.Contains(ourDomain) && validDomains.Contains(referrer)) {
				if (referrer == "kongregate.com") {
					playerDomain = PlayerDomain.Kongregate;
				}
				else if (referrer == "nplay.com") {
					playerDomain = PlayerDomain.NPlay;
				}
				else {
					playerDomain = PlayerDomain.TimeClickers;
				}
			}
		}

		if (playerDomain == PlayerDomain.Uninitialized) {
			playerDomain = PlayerDomain.Unknown;
		}
		Debug.Log(playerDomain);
	}
	
	IEnumerator CheckIFrameFailedToRespond() {
		yield return new WaitForSeconds(1);
		if (playerDomain == PlayerDomain.Uninitialized) {
			playerDomain = PlayerDomain.Unknown;
		}
	}
}
