/*
 * Binds a slider to an exposed AudioMixer parameter and saves the value in PlayerPrefs under the
 * same name. The stored value is loaded at Start with a default of 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class UIVolumeSlider : MonoBehaviour
{
    public AudioMixer   audioMixer;
    public string       volumeName;

    Slider  slider;

    void Awake()
    {
        slider = GetComponent<Slider>();
    }
    void Start()
    {
        Refresh();
    }

    public void SetVolume(float value)
    {
        PlayerPrefs.SetFloat(volumeName, value);

        Refresh();
    }

    void Refresh()
    {
        // Every change is read back from PlayerPrefs, so the slider and the mixer always match the
        // saved value.
        float value = PlayerPrefs.GetFloat(volumeName, 0.0f);
        slider.value = value;
        audioMixer.SetFloat(volumeName, value);
    }
}
