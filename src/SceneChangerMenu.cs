/*
 * Changes scene with a fade. ChangeScene shows the fadeOut object and fires its FadeOut trigger.
 * It fades the object named MenuMusic to silence over two seconds and destroys it, then loads the
 * named scene after four seconds. The two coroutines run side by side, so the music is gone before
 * the load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChangerMenu : MonoBehaviour
{
    [SerializeField] GameObject fadeOut; // Referenz zum FadeOut-GameObject

    void Start()
    {
        // Sicherstellen, dass fadeOut zum Start ausgeblendet ist
        if (fadeOut != null)
        {
            fadeOut.SetActive(false);
        }
    }

    public void ChangeScene(string sceneName)
    {
        // Aktiviere das FadeOut
        if (fadeOut != null)
        {
            fadeOut.SetActive(true);
            Animator fadeAnim = fadeOut.GetComponent<Animator>();

            if (fadeAnim != null)
            {
                // Trigger für das Fade-Out ausführen
                fadeAnim.SetTrigger("FadeOut");
            }
        }
        StartCoroutine(FadeOutBackgroundMusic());
        // Szene nach einem Delay wechseln
        StartCoroutine(ChangeSceneAfterDelay(sceneName));
    }

    IEnumerator ChangeSceneAfterDelay(string sceneName)
    {
        // Warte 4 Sekunden
        yield return new WaitForSeconds(4f);

        // Szene laden
        SceneManager.LoadScene(sceneName);
    }

    IEnumerator FadeOutBackgroundMusic()
    {
        // The music is found by object name, so the fade is skipped if nothing is named MenuMusic;
        // an object without an AudioSource is still destroyed.
        GameObject backgroundMusic = GameObject.Find("MenuMusic");
        if (backgroundMusic != null)
        {
            AudioSource audioSource = backgroundMusic.GetComponent<AudioSource>();
            if (audioSource != null)
            {
                float startVolume = audioSource.volume;

                for (float t = 0; t < 2f; t += Time.deltaTime)
                {
                    audioSource.volume = Mathf.Lerp(startVolume, 0f, t / 2f);
                    yield return null;
                }

                audioSource.volume = 0f;
                audioSource.Stop();
            }

            Destroy(backgroundMusic);
        }
    }
}
