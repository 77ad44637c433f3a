/*
 * Applies the saved master volume to the mixer once, at Start: a stored value is clamped to
 * -80..80 and set on the mixer's MasterVolume parameter, otherwise 0 is set.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioSettingsLoader : MonoBehaviour
{
    public AudioMixer audioMixer; 

    void Start()
    {
        LoadAudioSettings();
    }

    void LoadAudioSettings()
    {
        if (PlayerPrefs.HasKey("MasterVolume"))
        {
            float savedVolume = PlayerPrefs.GetFloat("MasterVolume");
            savedVolume = Mathf.Clamp(savedVolume, -80f, 80f);
            
            audioMixer.SetFloat("MasterVolume", savedVolume);
        }
        else
        {
            // Standardwert wenn keine gespeicherten Einstellungen gefunden werden
            audioMixer.SetFloat("MasterVolume", 0f);
        }
    }
}
