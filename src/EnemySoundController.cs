/*
 * Plays an enemy's hit, grunt, death and run sounds on request. Every method ignores a missing
 * source, and the public play methods skip a sound that is already playing, so repeated calls do
 * not restart it.
 */
using UnityEngine;

public class EnemySoundController : MonoBehaviour
{

    [SerializeField] private AudioSource audioHit;
    [SerializeField] private AudioSource audioGrunt;
    [SerializeField] private AudioSource audioDeath;
    [SerializeField] private AudioSource audioRun;

    public void PlaySwordHit()
    {
        if (audioHit != null && !audioHit.isPlaying)
        {
            audioHit.Play();
        }
    }
    public void PlaySwordHitTwice()
    {
        if (audioHit != null && !audioHit.isPlaying)
        {
            audioHit.Play();
            // The second hit is scheduled 0.22 s before the clip ends and restarts the same
            // source. For example, with a 0.5 s clip it plays 0.28 s after the first.
            Invoke(nameof(PlaySecondHit), audioHit.clip.length - 0.22f);
        }
    }

    private void PlaySecondHit()
    {
        if (audioHit != null)
        {
            audioHit.Play();
        }
    }

    public void PlayGrunt()
    {
        if (audioGrunt != null && !audioGrunt.isPlaying)
        {
            audioGrunt.Play();
        }
    }

    public void PlayDeath()
    {
        if (audioDeath != null && !audioDeath.isPlaying)
        {
            audioDeath.Play();
        }
    }

    public void PlayRun()
    {
        if (audioRun != null && !audioRun.isPlaying)
        {
            audioRun.Play();
        }
    }

    public void StopRun()
    {
        if (audioRun != null && audioRun.isPlaying)
        {
            audioRun.Stop();
        }
    }
}
