using UnityEngine;
using TMPro;

public class ButtonQuit : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void QuitGame()
    {
        Debug.Log("Exiting game...");
        // Does nothing in the Editor.
        Application.Quit();
    }

    public void OnHoverEnter(TMP_Text text)
    {
        if (text != null)
        {
            Debug.Log("Onhoverenter");
            // Adds only the Italic bit.
            text.fontStyle |= FontStyles.Italic; // Italics hinzufügen
        }
    }

    public void OnHoverExit(TMP_Text text)
    {
        if (text != null)
        {
            Debug.Log("Onhoverexit");
             // Removes only the Italic bit.
             text.fontStyle &= ~FontStyles.Italic; // Italic-Stil entfernen
        }
    }
}
