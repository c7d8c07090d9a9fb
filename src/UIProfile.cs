/*
 * Fills a profile panel from ProfileManager events and animates it in and out. A loaded profile
 * sets the name and starts a delayed "Appear" trigger. A loaded avatar replaces the default image
 * and is scaled down to fit a 50-unit box.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIProfile : MonoBehaviour
{
    public Text textProfileName;

    public Image imageDefaultAvatar;
    public RawImage imageAvatar;
    Animator animator;

    bool isVisible;

    // Use this for initialization
    void Start ()
    {
        animator = GetComponent<Animator>();

        ProfileManager.onProfileLoaded.AddListener( OnProfileLoaded );
        ProfileManager.onAvatarLoaded.AddListener( OnAvatarLoaded );
    }

    // The profile manager outlives this scene, so its events must not keep calling a destroyed panel.
    void OnDestroy()
    {
        ProfileManager.onProfileLoaded.RemoveListener( OnProfileLoaded );
        ProfileManager.onAvatarLoaded.RemoveListener( OnAvatarLoaded );
    }

    public void Hide()
    {
        // Hide only fires the animation once ShowProfile has marked the panel visible.
        if (!isVisible)
        	return;
            
        animator.SetTrigger("Disappear");
    }

    void OnProfileLoaded()
    {
        textProfileName.text = ProfileManager.GetProfileName();

        StartCoroutine(ShowProfile());
    }

    IEnumerator ShowProfile()
    {
        isVisible = true;
        // This waits until 2 seconds after the game started, not 2 seconds after the call, so a
        // profile that loads later appears at once.
        while (Time.time < 2f)
            yield return 0;

        animator.SetTrigger("Appear");
    }

    void OnAvatarLoaded()
    {
        Texture2D avatar = ProfileManager.GetAvatar();

        // With no avatar texture, the default avatar image stays shown.
        if (avatar == null)
        	return;

        imageDefaultAvatar.enabled = false;
        imageAvatar.texture = avatar;
        imageAvatar.enabled = true;

        imageAvatar.SetNativeSize();

        // The smaller ratio keeps the aspect ratio inside 50x50: a 200x100 native size gives
        // min(0.25, 0.5) = 0.25, shown as 50x25.
        float ratio = Mathf.Min(50f / imageAvatar.rectTransform.rect.width, 50f / imageAvatar.rectTransform.rect.height);
        imageAvatar.transform.localScale = new Vector3(ratio, ratio, 1);
    }
}
