using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Fades a black UI panel in, loads the scene, then fades it out over fadeDuration each way.
/// </summary>
public class SceneTransition : MonoBehaviour
{
    public Image fadePanel;          // Reference to the black fade Panel
    public float fadeDuration = 1f;  // Duration of the fade

    void Start()
    {
        this.fadePanel.color = new Color(0, 0, 0, 0);     // Start invisible
    }

    public void FadeToScene(string sceneName)
    {
        StartCoroutine(FadeAndLoad(sceneName));
    }

    IEnumerator FadeAndLoad(string sceneName)
    {
        // Waiting on the nested coroutine ensures the screen is fully black before the load.
        yield return StartCoroutine(Fade(1f));            // Fade to black

        // After LoadScene this coroutine only continues if this object survives the scene change.
        SceneManager.LoadScene(sceneName);                // Load scene here (works with build)
        yield return new WaitForSeconds(0.5f);            // Small delay to ensure scene fully loads

        yield return StartCoroutine(Fade(0f));            // Fade back to visible
    }

    IEnumerator Fade(float targetAlpha)
    {
        float startAlpha = this.fadePanel.color.a;
        float time = 0;

        // time / fadeDuration can slightly exceed 1; Mathf.Lerp clamps, so alpha never overshoots.
        while (time < fadeDuration)
        {
            time += Time.deltaTime;
            float newAlpha = Mathf.Lerp(startAlpha, targetAlpha, time / fadeDuration);
            this.fadePanel.color = new Color(0, 0, 0, newAlpha);
            
            yield return null;
        }

        this.fadePanel.color = new Color(0, 0, 0, targetAlpha);  // Ensure final state
    }
}
