using UnityEngine;

/// <summary>
/// Plays player sound effects; each method skips its source when the AudioSource is unassigned, so
/// missing references stay silent instead of throwing.
/// </summary>
public class PlayerSoundController : MonoBehaviour
{
    [SerializeField] private AudioSource audioHit;  // Reference to the hit sound AudioSource
    [SerializeField] private AudioSource audioRoll; // Reference to the roll sound AudioSource
    [SerializeField] private AudioSource audioGrunt; // Reference to the grunt sound AudioSource
    [SerializeField] private AudioClip[] grunts;
    [SerializeField] private AudioSource audioDeath;
    [SerializeField] private AudioSource audioRun;

    public void PlaySwordHit()  // Function to play the hit sound
    {
        if (audioHit != null && !audioHit.isPlaying)  // Make sure the sound is only played once
        {
            this.audioHit.Play(); // Play the hit sound
        }
    }

    public void PlaySwordHitTwice()  // Function to play the hit sound twice
    {
        if (audioHit != null && !audioHit.isPlaying)  // Make sure the sound is only played once
        {
            this.audioHit.Play(); // Play the first hit sound
            // Second hit starts 0.22 s before the first clip ends, e.g. a 0.5 s clip replays at
            // 0.28 s; this restarts the same source, cutting off the tail of the first hit.
            Invoke("PlaySecondHit", audioHit.clip.length - 0.22f);
        }

    }

    /// <summary>
    /// Invoked by name from PlaySwordHitTwice, so renaming this method silently breaks the double
    /// hit.
    /// </summary>
    private void PlaySecondHit()
    {
        if (audioHit != null)
        {
            this.audioHit.Play(); // Play the second hit sound
        }
    }

    public void PlayRoll()  // Function to play the roll sound
    {
        if (audioRoll != null)
        {
            this.audioRoll.Play(); // Play the roll sound
        }
    }

    public void PlayGrunt()  // Function to play a random grunt sound
     {
        // The isPlaying check keeps a new grunt from cutting off one already sounding; an empty
        // grunts array plays nothing.
        if (audioGrunt != null && grunts.Length > 0 && !audioGrunt.isPlaying)
        {
            // The int overload of Random.Range excludes the upper bound, so rnd always indexes
            // inside grunts.
            int rnd = Random.Range(0, grunts.Length);
            this.audioGrunt.clip = grunts[rnd];
            this.audioGrunt.Play();  // Play the grunt sound
        }
    }

    public void PlayDeath()  // Function to play the death sound
    {
        if (audioDeath != null && !audioDeath.isPlaying)// Make sure the sound is only played once
        {
            this.audioDeath.Play();// Play the death sound
        }
    }

    public void PlayRun()
    {
        if (audioRun != null && !audioRun.isPlaying)// Make sure the sound is only played once
        {
            this.audioRun.Play();  // Play the run sound
        }
    }

    /// <summary>
    /// Pairs with PlayRun so running audio loops only while the player moves.
    /// </summary>
    public void StopRun()
    {
        if (audioRun != null && audioRun.isPlaying)// Only stop the sound while it is playing
        {
            this.audioRun.Stop();  // Stop the run sound
        }
    }
    
}
