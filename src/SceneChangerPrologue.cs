using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Fades background music over 2 s while a separate 4 s timer loads the next scene.
/// </summary>
public class SceneChangerPrologue : MonoBehaviour
{
    [SerializeField] private GameObject music;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {

    }

    public void ChangeScene(string sceneName)
    {
        // Both coroutines run in parallel; the music fade finishes at 2 s, leaving 2 s of silence
        // before the 4 s load.
        StartCoroutine(FadeOutBackgroundMusic());
        StartCoroutine(ChangeSceneAfterDelay(sceneName));
    }

    private IEnumerator ChangeSceneAfterDelay(string sceneName)
    {
        yield return new WaitForSeconds(4f); // Wait for 4 seconds before changing the scene
        SceneManager.LoadScene(sceneName);
    }

    private IEnumerator FadeOutBackgroundMusic()
    {
        if (music != null)
        {
            AudioSource audioSource = music.GetComponent<AudioSource>();
            if (audioSource != null)
            {
                float startVolume = audioSource.volume;
                float fadeDuration = 2f; // Duration of the fade-out effect

                // Time.deltaTime steps t, so the loop may end slightly short of full silence; the
                // lines after the loop set volume to 0 exactly.
                for (float t = 0; t < fadeDuration; t += Time.deltaTime)
                {
                    audioSource.volume = Mathf.Lerp(startVolume, 0, t / fadeDuration);
                    yield return null;
                }

                // Stopping after zero volume avoids a click from cutting audible sound.
                audioSource.volume = 0;
                audioSource.Stop();
            }
        }
    }

}
