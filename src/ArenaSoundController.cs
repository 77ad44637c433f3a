/*
 * Fades out and stops the arena's background and crowd sources, and plays or fades out a separate
 * death sound. Each public method starts a coroutine, so the work runs over later frames. Both
 * fades use fadeDuration and start from whatever volume the source has when the fade begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArenaSoundController : MonoBehaviour
{
    [SerializeField] private AudioSource audioSourceBackground; 
    [SerializeField] private AudioSource audioSourceCrowd; 
    [SerializeField] private AudioSource audioSourceDeath; 
    [SerializeField] private float fadeDuration = 2f; 

    void Start()
    {

    }
    public void StopMusic()
    {
        StartCoroutine(FadeOutAudio());
    }

    /// <summary>
    /// Lerps both volumes from their starting values toward 0. With fadeDuration 2, a source at 0.8
    /// is near 0.4 after one second. The last loop frame stays below full progress, so the volumes
    /// are set to 0 after the loop. With a fadeDuration of 0 or less the loop is skipped and the
    /// sources stop at once.
    /// </summary>
    private IEnumerator FadeOutAudio()
    {
        float startBackgroundVolume = audioSourceBackground.volume;
        float startCrowdVolume = audioSourceCrowd.volume;

        for (float t = 0; t < fadeDuration; t += Time.deltaTime)
        {
            audioSourceBackground.volume = Mathf.Lerp(startBackgroundVolume, 0, t / fadeDuration);
            audioSourceCrowd.volume = Mathf.Lerp(startCrowdVolume, 0, t / fadeDuration);
            yield return null;
        }

        audioSourceBackground.volume = 0;
        audioSourceCrowd.volume = 0;

        audioSourceBackground.Stop();
        audioSourceCrowd.Stop();
    }

    public void PlayDeathMusic()
    {
        if (audioSourceDeath != null)
        {
            StartCoroutine(DelayedPlayDeathMusic());
        }
    }

    private IEnumerator DelayedPlayDeathMusic()
    {
        yield return new WaitForSeconds(2f);

        audioSourceDeath.Play();
    }

    public void StopDeathMusic()
    {
        StartCoroutine(FadeOutDeathAudio());
    }

    private IEnumerator FadeOutDeathAudio()
    {
        // The null check is inside the coroutine, so a missing death source makes StopDeathMusic
        // end without doing anything.
        if (audioSourceDeath != null)
        {
            float startVolume = audioSourceDeath.volume;

            for (float t = 0; t < fadeDuration; t += Time.deltaTime)
            {
                audioSourceDeath.volume = Mathf.Lerp(startVolume, 0, t / fadeDuration);
                yield return null;
            }

            audioSourceDeath.volume = 0;
            audioSourceDeath.Stop();
        }
    }
}
