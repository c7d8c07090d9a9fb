using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KongregateWS : BaseWebService {
	
	private bool isKongregate = false;
	
	private int userId = 0;
	
	private string username = "Guest";
	
	private string gameAuthToken = string.Empty;
	
	private Texture2D avatarTex;

    void Awake()
    {
        // The object survives scene loads, so later portal callbacks still find it.
        DontDestroyOnLoad(gameObject);
    }

	/// <summary>
	/// The JavaScript calls back by GameObject name, so this object must be named exactly
	/// 'KongregateWS'.
	/// </summary>
	public override void Initialize() {
		// this statement will cause Kongregate's API to execute (if it is present), and will call
		// the OnKongregateAPILoaded() function when it's done
		Application.ExternalEval(
			"if(typeof(kongregateUnitySupport) != 'undefined'){ " +
			"    kongregateUnitySupport.initAPI('KongregateWS', 'OnKongregateAPILoaded');" +
			"};"
		);
	}
	
	// we get this function call when the Kongregate API has finished being loaded.
	void OnKongregateAPILoaded(string userInfoString) {
		isKongregate = true;
		
		// string contains userId, username, and gameAuthToken, separated by | symbols
		string[] delimiters = { "|" };
		// The input is expected to be id|name|token. Fewer fields or a non-numeric id throws.
		string[] userInfoParams = userInfoString.Split(delimiters, System.StringSplitOptions.None);
		
		// make sure to convert the player ID from a string to an int
		userId = System.Int32.Parse(userInfoParams[0]);
		username = userInfoParams[1];
		gameAuthToken = userInfoParams[2];
		
		// Listeners run before the avatar download, so GetAvatar may still be null here.
		onProfileLoaded.Invoke();
		
		// An id of 0 means a guest. There is no avatar to fetch, so the code waits for the login
		// event to call OnKongregateUserSignedIn.
		if(userId == 0){
			// if the player is a guest
			// register a function to call when the player logs in or registers
			Application.ExternalEval(
				"kongregate.services.addEventListener('login', function(){" +
				"   var services = kongregate.services;" +
				// get an object with the same parameters we would get in OnKongregateAPI loaded
				"   var params=[services.getUserId(), services.getUsername(), services.getGameAuthToken()].join('|');" +
				// call the login function
				"   kongregateUnitySupport.getUnityObject().SendMessage('KongregateWS', 'OnKongregateUserSignedIn', params);" +
				"});"
			);
		}else{
			StartCoroutine(DownloadAvatar());
		}
	}

	// The Kongregate API will call this function when the player registers or logs in
	// as a guest, the player will usually login during loading.
	// as a registered user, the player will login when Kongregate starts
	void OnKongregateUserSignedIn (string userInfoString) {
		// we actually got a new player.  It doesn't matter whether we were a guest
		// or we logged in.
		// string contains userId, username, and gameAuthToken, separated by | symbols
		string[] delimiters = { "|" };
		string[] userInfoParams = userInfoString.Split(delimiters, System.StringSplitOptions.None);
		
		// make sure to convert the player ID from a string to an int
		userId = System.Int32.Parse(userInfoParams[0]);
		username = userInfoParams[1];
		gameAuthToken = userInfoParams[2];
		
		onProfileLoaded.Invoke();
		StartCoroutine(DownloadAvatar());
	}
	
	public override void SubmitStat(string statName, int value) {
		Application.ExternalCall("kongregate.stats.submit", statName, value);
	}

    /// <summary>
    /// This takes two requests: user info to get avatar_url, then the image itself. Any error stops
    /// it with a log, and onAvatarLoaded is not raised.
    /// </summary>
    IEnumerator DownloadAvatar(){
        WWW www = new WWW("http://api.kongregate.com/api/user_info.json?user_id=" + userId);
        yield return www;

        if (!string.IsNullOrEmpty(www.error)) {
            Debug.LogError("Problem downloading avatar [1]: " + www.error);
            yield break;
        }
        JSONObject json = new JSONObject(www.text);
        if(json.HasField("user_vars")){
        	JSONObject userVarsJson = json["user_vars"];
        	if(userVarsJson.HasField("avatar_url")){
        		string avatarUrl = userVarsJson["avatar_url"].str;
        		www = new WWW(avatarUrl);
        		yield return www;

		        if (!string.IsNullOrEmpty(www.error)) {
		            Debug.LogError("Problem downloading avatar [2]: " + www.error);
		            yield break;
		        }
		        avatarTex = www.texture;
		        // Textures 8 pixels wide or narrower are discarded, and listeners are not
		        // notified.
		        if(avatarTex.width > 8){
		        	onAvatarLoaded.Invoke();
		        }else{
		        	avatarTex = null;
		        }
        	}
        }
        
    }
    
    public override string GetProfileName() {
		return username;
    }
    
    public override Texture2D GetAvatar() {
        return avatarTex;
	}
	
}
