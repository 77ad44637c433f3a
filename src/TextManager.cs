/*
 * Runs a timed tutorial sequence. Both texts are hidden at Start; the control description appears
 * after initialDelay, stays for descriptionDuration and is then replaced by the mannequin
 * instruction, which remains visible. With the defaults, the switch happens 13 seconds after
 * Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class TextManager : MonoBehaviour
{
    [SerializeField] private float initialDelay = 3f;
    [SerializeField] private float descriptionDuration = 10f;
    [SerializeField] private TextMeshProUGUI controlDescriptionText;
    [SerializeField] private TextMeshProUGUI mannequinInstructionText;


    void Start()
    {
        controlDescriptionText.gameObject.SetActive(false);
        mannequinInstructionText.gameObject.SetActive(false);

        StartCoroutine(ShowControlDescription());
    }

    IEnumerator ShowControlDescription()
    {
        yield return new WaitForSeconds(initialDelay); // Warte 3 Sekunden nach Start
        controlDescriptionText.gameObject.SetActive(true); // Zeige Control Description
        yield return new WaitForSeconds(descriptionDuration); // Zeige es für 10 Sekunden
        controlDescriptionText.gameObject.SetActive(false); // Verstecke Control Description
        mannequinInstructionText.gameObject.SetActive(true); // Zeige Mannequin Instruction
    }
}
