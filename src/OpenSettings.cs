/*
 * Shows or hides the assigned settings canvas by activating its GameObject; both calls do nothing
 * when no canvas is assigned.
 */
using UnityEngine;

public class OpenSettings : MonoBehaviour
{
    [SerializeField] private Canvas settings;

    public void ActiveCanvas()
    {
        if (settings != null)
        {
            settings.gameObject.SetActive(true); // Aktivieren des Canvas-Objekts
        }
    }

    public void DeactiveCanvas()
    {
        if (settings != null)
        {
            settings.gameObject.SetActive(false); // Deaktivieren des Canvas-Objekts
        }
    }
}
