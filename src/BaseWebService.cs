/*
 * Abstract MonoBehaviour contract for a web service: initialize, submit stats, read profile name
 * and avatar, with events that subclasses invoke once each loads.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class BaseWebService : MonoBehaviour {

    public WebServiceEvent onProfileLoaded = new WebServiceEvent();
    public WebServiceEvent onAvatarLoaded = new WebServiceEvent();

    public class WebServiceEvent : UnityEvent{};

    public abstract void Initialize();

    public abstract void SubmitStat(string statName, int value);

    public abstract string GetProfileName();

    public abstract Texture2D GetAvatar();
}
