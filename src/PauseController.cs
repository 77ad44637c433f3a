using UnityEngine;

/// <summary>
/// Escape toggles the pause; pausing freezes the time scale, the player's scripts and animator, and
/// mutes all audio except the audioController object.
/// </summary>
public class PauseController : MonoBehaviour
{
    // Referenz zum Pause-Menü
    [SerializeField] private GameObject pauseMenuUI;
    [SerializeField] private GameObject audioController; 
    [SerializeField] private MonoBehaviour[] scriptsToExclude;
    [SerializeField] private GameObject player; 
    private Animator playerAnimator; // Referenz zum Animator-Component des Spielers

    bool isPaused = false; // Prüfe, ob das Spiel bereits pausiert ist
    private MonoBehaviour[] allScripts;
    private MonoBehaviour[] playerScripts;

    private void Start()
    {
        gameObject.SetActive(true);
        if (pauseMenuUI != null)
        {
            pauseMenuUI.SetActive(false);
        }

        // The list is taken once at Start, so objects spawned later are not touched by pause or
        // resume, and destroyed ones are still listed (the loops skip them).
        allScripts = FindObjectsOfType<MonoBehaviour>();
        if (player != null)
        {
            playerAnimator = player.GetComponent<Animator>();
            // If player is unset this stays null and the foreach in PauseGame throws.
            playerScripts = player.GetComponents<MonoBehaviour>();
        }
    }

    private void Update()
    {
        // Prüfe, ob die ESC-Taste gedrückt wird
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (isPaused)
            {
                ResumeGame();
            }
            else
            {
                PauseGame();
            }
        }
    }

    public void PauseGame()
    {
        isPaused = true;
        // Time scale 0 stops physics and scaled waits, but Update still runs, so the Escape check
        // keeps working.
        Time.timeScale = 0f;

        // Aktiviere das Pause-Menü
        if (pauseMenuUI != null)
        {
            pauseMenuUI.SetActive(true);
        }

        // Deaktiviere Skripten, die nicht ausgeschlossen wurden
        foreach (MonoBehaviour script in allScripts)
        {
            if (script != null && script != this && !IsScriptExcluded(script))
            {
                script.enabled = false;
            }
        }

        // Deaktiviere den Animator des Spielers
        if (playerAnimator != null)
        {
            playerAnimator.enabled = false;
        }

        // Includes PlayerController, so its input stops until ResumeGame re-enables it with
        // allScripts.
        foreach (MonoBehaviour script in playerScripts)
        {
            if (script != null)
            {
                script.enabled = false; // Deaktiviere nur Skripte des Spielermodells
            }
        }
        MuteOtherAudioSources();

        if (pauseMenuUI != null)
        {
            pauseMenuUI.SetActive(true);
        }

        Debug.Log("Game paused...");
    }

    public void ResumeGame()
    {
        isPaused = false;
        // Resume enables every listed script except those in scriptsToExclude, including ones
        // that were off before.
        Time.timeScale = 1f;

        // Reaktiviere die Skripten nach Spielstart
        foreach (MonoBehaviour script in allScripts)
        {
            if (script != null && script != this && !IsScriptExcluded(script))
            {
                script.enabled = true; // Reaktiviere alle nicht ausgeschlossenen Skripten
            }
        }

        // Reaktiviere den Animator des Spielers
        if (playerAnimator != null)
        {
            playerAnimator.enabled = true;
        }


        UnmuteAllAudio();

        if (pauseMenuUI != null)
        {
            pauseMenuUI.SetActive(false);
        }

        Debug.Log("Game resumed...");
    }

    private bool IsScriptExcluded(MonoBehaviour script)
    {
        // Matches by object reference; a null entry never matches a live script.
        foreach (var excludedScript in scriptsToExclude)
        {
            if (script == excludedScript)
            {
                return true;
            }
        }
        return false;
    }

    private void MuteOtherAudioSources()
    {
        // Mute alle anderen AudioSources
        AudioSource[] allAudioSources = FindObjectsOfType<AudioSource>();

        foreach (AudioSource audioSource in allAudioSources)
        {
            // Prüfe, ob die AudioSource zum Audio-Controller gehört
            if (audioSource.gameObject != audioController)
            {
                audioSource.mute = true; // Stummschaltung
            }
        }
    }

    private void UnmuteAllAudio()
    {
        AudioSource[] allAudioSources = FindObjectsOfType<AudioSource>();

        foreach (AudioSource audioSource in allAudioSources)
        {
            audioSource.mute = false;
        }
    }
}
