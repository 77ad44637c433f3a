using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour
{
    [SerializeField] GameObject fadeOut;  // Referenz zum FadeOut-GameObject
    [SerializeField] float delayBeforeLoading = 4f; // Delay in Sekunden

    void Update()
    {
        // Überprüfe, ob eine Taste gedrückt wurde
        if (Input.anyKeyDown)
        {
            if (fadeOut != null)
            {
                Animator fadeAnim = fadeOut.GetComponent<Animator>();

                if (fadeAnim != null)
                {
                    // Trigger für das Fade-Out ausführen
                    fadeAnim.SetTrigger("FadeOut");
                }
            }

            // Starte das Laden der Szene nach einem Delay
            StartCoroutine(LoadSceneAfterDelay());
            // Nur der erste Tastendruck zählt; die Coroutine läuft weiter
            enabled = false;
        }
    }

    IEnumerator LoadSceneAfterDelay()
    {
        // Warte die eingestellte Zeit
        yield return new WaitForSeconds(delayBeforeLoading);

        // Lade die Szene mit dem Index 1
        SceneManager.LoadScene(1);
    }
}
