/*
 * Deactivates its own GameObject two seconds after Start, so its content is shown only that long.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FadeInController : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(DisableAfterDelay());
    }

    IEnumerator DisableAfterDelay()
    {
        yield return new WaitForSeconds(2f);
        gameObject.SetActive(false);  // Deaktivert immer gesamtes Objekt
    }
}
