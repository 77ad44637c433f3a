using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class ButtonMenu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void GoToMainMenu()
    {
        Debug.Log("Going to Main Menu...");
        Time.timeScale = 1f;
        // The path must match a scene in the build settings.
        SceneManager.LoadScene("Scenes/0_Menu/MainMenu");
    }

    public void OnHoverEnter(TMP_Text text)
    {
        if (text != null)
        {
            Debug.Log("Onhoverenter");
            // The flag operators add or remove only Italic and keep the other styles.
            text.fontStyle |= FontStyles.Italic; // Italics hinzufügen
        }
    }

    public void OnHoverExit(TMP_Text text)
    {
        if (text != null)
        {
            Debug.Log("Onhoverexit");
             // Clears just the Italic bit.
             text.fontStyle &= ~FontStyles.Italic; // Italic-Stil entfernen
        }
    }
}
