/*
 * Runs a lever-driven arena loop. While the player is inside the trigger, pressing E animates the
 * lever and gate with sounds and eases the camera field of view to 90. One second later it spawns
 * the enemy prefab at currentEnemyIndex. EnemyDefeated, called from outside, advances the index,
 * re-arms the lever and shows the prompt again. Once every prefab has been used, it instead plays
 * the win sound and shows WinScreen after 2.5 seconds. In both cases the view eases back to 110.
 * The leverActivated flag blocks a second spawn until EnemyDefeated runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;

public class LeverController : MonoBehaviour
{
    public Animator gateAnimator;
    public GameObject[] enemyPrefabs;

    [SerializeField] private GameObject WinScreen;

    public Transform spawnPoint;
    public TextMeshPro promptText;

    private bool playerNearby = false;
    private bool leverActivated = false;
    private int currentEnemyIndex = 0;
    public Animator leverAnimator;
    public GameObject audiocontroller;
    private Camera mainCamera;

    public AudioClip leverSound;        // Lever Sound
    public AudioClip gateSound;         // Gate Sound
    public AudioClip winSound;          // Victory Sound
    public float leverVolume = 0.6f;    // Volume for lever sound
    public float gateVolume = 0.6f;     // Volume for gate sound
    public float winVolume = 0.6f;      // Volume for win sound
    private AudioSource leverAudioSource;
    private AudioSource gateAudioSource;
    private AudioSource winAudioSource;

    void Start()
    {
        mainCamera = Camera.main;
        // leverAudioSource and winAudioSource both take the first AudioSource on this object, so
        // lever and win sounds share one source; PlayOneShot lets them overlap.
        leverAudioSource = GetComponent<AudioSource>();
        // The gate sound plays from an AudioSource on the gate animator's own object, which
        // ActivateLever needs to be present.
        gateAudioSource = gateAnimator.GetComponent<AudioSource>();
        winAudioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (playerNearby && Input.GetKeyDown(KeyCode.E) && !leverActivated)
        {
            ActivateLever();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            playerNearby = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            playerNearby = false;
        }
    }

    void ActivateLever()
    {
        StartCoroutine(ChangeFOV(90f, 1.5f));

        leverActivated = true;
        promptText.gameObject.SetActive(false); // Hide prompt text

        leverAnimator.SetTrigger("Activate");
        leverAudioSource.PlayOneShot(leverSound, leverVolume);

        gateAnimator.SetTrigger("OpenGate");
        gateAudioSource.PlayOneShot(gateSound, gateVolume);

        StartCoroutine(SpawnEnemyAfterDelay(1f));
    }

    IEnumerator SpawnEnemyAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        // The index is read when the delay ends; it stays below enemyPrefabs.Length because
        // EnemyDefeated only re-arms the lever while that holds.
        Instantiate(enemyPrefabs[currentEnemyIndex], spawnPoint.position, Quaternion.identity);
    }

    public void EnemyDefeated()
    {
        leverActivated = false;
        // With three prefabs, the third defeat raises the index to 3, which fails the check below
        // and leads to the win screen.
        currentEnemyIndex++;

        if (currentEnemyIndex < enemyPrefabs.Length)
        {
            Debug.LogWarning("new enemy can be spawned!");
            promptText.gameObject.SetActive(true); // Show prompt text
        }
        else
        {
            Debug.LogWarning("Start WinScreen!");
            winAudioSource.PlayOneShot(winSound, winVolume);
            StartCoroutine(ActivateWinScreen());
        }
        
        StartCoroutine(ChangeFOV(110f, 1f));
    }

    IEnumerator ChangeFOV(float targetFOV, float duration)
    {
        float startFOV = mainCamera.fieldOfView;
        float elapsedTime = 0;

        // The loop ends once elapsed time reaches duration, so the last lerp can fall short; the
        // assignment after it lands exactly on targetFOV.
        while (elapsedTime < duration)
        {
            mainCamera.fieldOfView = Mathf.Lerp(startFOV, targetFOV, elapsedTime / duration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        mainCamera.fieldOfView = targetFOV;
    }

    IEnumerator ActivateWinScreen()
    {
        yield return new WaitForSeconds(2.5f);
        audiocontroller.SetActive(false);
        WinScreen.SetActive(true);
    }

}
