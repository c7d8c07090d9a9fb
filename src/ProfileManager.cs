/*
 * Bridges the game to an online profile service: once BrandManager is ready and the player's
 * domain matches, it picks that web service, relays its profile and avatar events through static
 * events, and forwards changes to six tracked stats as integer submissions. With no matching
 * service, the name falls back to "Unknown", the avatar to null and submissions are dropped.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

public class ProfileManager : MonoBehaviour {
    public class ProfileManagerEvent : UnityEvent {}
    public BaseWebService kongregateWS;

    private BaseWebService curWebService;

    public static ProfileManagerEvent onProfileLoaded = null;
    public static ProfileManagerEvent onAvatarLoaded;

    private static ProfileManager instance;

    private void Awake() {
        instance = this;
        onProfileLoaded = new ProfileManagerEvent();
        onAvatarLoaded = new ProfileManagerEvent();
    }

    private IEnumerator Start() {
        while (!BrandManager.IsReady()) {
            yield return 0; // Wait a frame and try again.
        }
        yield return 0; // Wait for BrandManager to load.

        BrandManager.PlayerDomain domain = BrandManager.GetPlayerDomain();
        // Only this one domain selects a service; any other leaves curWebService null.
        if (domain == BrandManager.PlayerDomain.Kongregate) {
            curWebService = kongregateWS;
        }

        if (curWebService != null) {
            // Listeners are attached before Initialize, so events it raises are relayed.
            curWebService.onProfileLoaded.AddListener( OnProfileLoaded );
            curWebService.onAvatarLoaded.AddListener( OnAvatarLoaded );
            curWebService.Initialize();
        }
    }

    private void OnProfileLoaded() {
        onProfileLoaded.Invoke();
    }

    private void OnAvatarLoaded() {
        onAvatarLoaded.Invoke();
    }

    /// <summary>
    /// Runs on each scene load; a Stats object found there gets its listeners attached.
    /// </summary>
    private void OnLevelWasLoaded(int levelIndex) {
        Stats s = FindObjectOfType<Stats>();
        if (s != null) {
            SetupStatListeners(s);
        }
    }

    private void SetupStatListeners(Stats stats) {
        stats.GetStat("Max Arena").onStatChanged.AddListener( OnStatChanged );
        stats.GetStat("Total Time Cubes").onStatChanged.AddListener( OnStatChanged );
        stats.GetStat("Total Time Warps").onStatChanged.AddListener( OnStatChanged );
        stats.GetStat("Total Promotions").onStatChanged.AddListener( OnStatChanged );
        stats.GetStat("Total Upgrades").onStatChanged.AddListener( OnStatChanged );
        stats.GetStat("Total Dimension Shifts").onStatChanged.AddListener( OnStatChanged );
    }

    private void OnStatChanged(Stats.Stat stat) {
        // The stat value is cast to int, dropping any fractional part.
        SubmitStat(stat.key, (int)stat.value);
    }

    private void SubmitStat(string statName, int value) {
        if (curWebService == null) {
            return;
        }
        curWebService.SubmitStat(statName, value);
    }

    public static string GetProfileName() {
        // instance is set in Awake, so these static getters need it to have run.
        if (instance.curWebService == null) {
            return "Unknown";
        }
        return instance.curWebService.GetProfileName();
    }

    public static Texture2D GetAvatar() {
        if (instance.curWebService == null) {
            return null;
        }
        return instance.curWebService.GetAvatar();
    }
}
