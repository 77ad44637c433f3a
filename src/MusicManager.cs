/*
 * Keeps a single music object alive across scene loads. The first instance survives, and any later
 * copy destroys itself in Awake. Start fades the music in over half a second if it is not already
 * playing. After StopPersisting is called, the next scene load fades the music out over one
 * second, stops it and destroys the object. The handler unsubscribes itself at that point, so this
 * happens once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class MusicManager : MonoBehaviour
{
    private static MusicManager instance;
    private AudioSource audioSource;

    private bool shouldPersistToNextScene = true;

    private void Awake()
    {
        // A copy created when a scene holding this object loads again is removed here, so the
        // music already playing is not restarted.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);

        audioSource = GetComponent<AudioSource>();

        // Registriere den OnSceneLoaded-Callback
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void Start()
    {
        if (audioSource != null && !audioSource.isPlaying)
        {
            // Starte Audio mit sanftem Einblenden
            StartCoroutine(FadeIn(0.5f));
        }
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (!shouldPersistToNextScene)
        {
            // Stoppe sanft die Musik vor dem Zerstören
            StartCoroutine(FadeOutAndDestroy(1f));
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }
    }

    // Öffentliche Methode, um das Flag zu setzen
    public void StopPersisting()
    {
        shouldPersistToNextScene = false;
    }

    IEnumerator FadeIn(float fadeDuration)
    {
        float targetVolume = 1f; // Ziel-Lautstärke
        audioSource.volume = 0f; // Beginne mit 0 Lautstärke
        audioSource.Play();

        for (float t = 0; t < fadeDuration; t += Time.deltaTime)
        {
            audioSource.volume = Mathf.Lerp(0f, targetVolume, t / fadeDuration); // Einblenden
            yield return null;
        }

        audioSource.volume = targetVolume; // Sicherstellen, dass Ziel erreicht wird
    }

    IEnumerator FadeOutAndDestroy(float fadeDuration)
    {
        float startVolume = audioSource.volume;

        // Time.deltaTime is scaled, so while timeScale is 0 this fade makes no progress.
        for (float t = 0; t < fadeDuration; t += Time.deltaTime)
        {
            audioSource.volume = Mathf.Lerp(startVolume, 0f, t / fadeDuration); // Ausblenden
            yield return null;
        }

        audioSource.volume = 0f;
        audioSource.Stop();

        // Etwas Pause, bevor das GameObject zerstört wird
        yield return new WaitForSeconds(0.1f);

        Destroy(gameObject);
    }
}
