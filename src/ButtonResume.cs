using UnityEngine;
using TMPro;

public class ButtonResume : MonoBehaviour
{
    [SerializeField] private GameObject pauseMenuUI;
    [SerializeField] private GameObject audioController; 
    [SerializeField] private GameObject player; 
    [SerializeField] private MonoBehaviour[] scriptsToExclude; // Skripten, die NICHT deaktiviert werden sollen

    private Animator playerAnimator; // Referenz zum Animator-Component des Spielers

    private void Start()
    {
        if (player != null)
        {
            playerAnimator = player.GetComponent<Animator>();
        }
    }

    /// <summary>
    /// Enables every MonoBehaviour in the scene except this one and those in scriptsToExclude,
    /// including ones that were disabled before the pause.
    /// </summary>
    public void ResumeGame()
    {
        // Only finds active objects, so scripts on inactive objects stay as they are.
        MonoBehaviour[] allScripts = FindObjectsOfType<MonoBehaviour>();
        // Restoring the time scale brings back Time.deltaTime and WaitForSeconds for gameplay.
        Time.timeScale = 1f;

        // Reaktivieren Sie die Skripten nach Spielstart
        foreach (MonoBehaviour script in allScripts)
        {
            if (script != this && System.Array.IndexOf(scriptsToExclude, script) < 0) // Skripten, die nicht von der ButtonResume-Klasse verwaltet werden
            {
                script.enabled = true; // Reaktivieren Sie alle nicht ausgeschlossenen Skripten
            }
        }

        // Reaktivieren Sie den Animator des Spielers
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

    private void UnmuteAllAudio()
    {
        // Unmutes every active source, including ones muted before the pause.
        AudioSource[] allAudioSources = FindObjectsOfType<AudioSource>();

        foreach (AudioSource audioSource in allAudioSources)
        {
            audioSource.mute = false;
        }
    }

    public void OnHoverEnter(TMP_Text text)
    {
        if (text != null)
        {
            Debug.Log("Onhoverenter");
            text.fontStyle |= FontStyles.Italic; // Italics hinzufügen
        }
    }

    public void OnHoverExit(TMP_Text text)
    {
        if (text != null)
        {
            Debug.Log("Onhoverexit");
             text.fontStyle &= ~FontStyles.Italic; // Italic-Stil entfernen
        }
    }
}
