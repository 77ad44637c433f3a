using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class AudioSettings : MonoBehaviour
{
    public AudioMixer audioMixer;  // Referenz zum Audio Mixer
    public Slider volumeSlider;    // Referenz zum Lautstärke-Slider

    void Start()
    {
        // Lade die gespeicherte Lautstärke aus den PlayerPrefs
        float savedVolume = PlayerPrefs.GetFloat("MasterVolume", 0f);  // Standard: 0 dB
        
        // Setze den Slider-Wert basierend auf der gespeicherten Lautstärke
        volumeSlider.value = Mathf.InverseLerp(-80f, 20f, savedVolume) * 100f;  // Konvertiere zurück zur Skala 0-100 für den Slider
        
        // Setze die Lautstärke im AudioMixer basierend auf dem gespeicherten Wert
        audioMixer.SetFloat("MasterVolume", savedVolume);
    }

    /// <summary>
    /// Slider range 0-100 maps linearly to -80..+20 dB, e.g. 50 gives -30 dB.
    /// </summary>
    public void SetMasterVolume(float sliderValue)
    {
        // Umwandlung des Wertes von 0-100 in den Bereich -80dB bis +20dB
        float volume = Mathf.Lerp(-80f, 20f, sliderValue / 100f);
        // The mixer must expose a parameter named "MasterVolume", the same key used in
        // PlayerPrefs.
        audioMixer.SetFloat("MasterVolume", volume);
        
        // Speichere die Lautstärke in den PlayerPrefs
        PlayerPrefs.SetFloat("MasterVolume", volume);
        PlayerPrefs.Save();  // Optional: Erzwingt das Speichern auf der Festplatte
    }
}
