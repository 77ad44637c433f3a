using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Death-screen button whose click action depends on the GameObject's name. It starts disabled
/// until EnableButtonInteraction is called.
/// </summary>
public class YouDiedButton : MonoBehaviour
{
    public Color hoverColor = Color.white;  // Color changes for hover state
    public Color normalColor = new Color(0.7647059f, 0.003921569f, 0.003921569f);  //Initial Color of ButtonMenu
    public TextMeshProUGUI returnMenuText;  //TextElements for Return to Menu
    public GameObject fadeOutObject; // Object to be activated before scene transition

    [SerializeField] private ArenaSoundController arenaSound; 

    void Start()
    {
        // At beginn -> Button deactivated
        Button button = GetComponent<Button>();
        button.interactable = false;

        //Change designated scene depending of which Button
        if (gameObject.name == "ButtonMenu")
        {
            //Scene path for 0_Menu
            button.onClick.AddListener(OnClickChangeScene);
        }
        else if (gameObject.name == "ButtonPlay")
        {
            //ScenePath for Play --> 2_Arena
            button.onClick.AddListener(OnClickPlayAgain);
        }
    }

    public void OnClickChangeScene()
    {
        string sceneName = "Scenes/0_Menu/MainMenu";

        // With no fadeOutObject set, the click neither fades nor changes scene.
        if (fadeOutObject != null)
        {
            fadeOutObject.SetActive(true); //Activate the fadeout Object
            if (fadeOutObject.GetComponent<Animator>() != null)
            {
                fadeOutObject.GetComponent<Animator>().SetTrigger("StartAnimation"); // Start animation
            }
            
            StartCoroutine(WaitAndChangeScene(sceneName)); //Change scene after animation has ended
        }
        

    }

    public void OnClickPlayAgain()
    {
        string sceneName = "Scenes/2_Arena/2_Arena"; // scene path for 2_Arena scene

        if (fadeOutObject != null)
        {
            fadeOutObject.SetActive(true);
            if (fadeOutObject.GetComponent<Animator>() != null)
            {
                fadeOutObject.GetComponent<Animator>().SetTrigger("StartAnimation"); // Start animation
            }
            

            StartCoroutine(WaitAndChangeScene(sceneName));
        }
    }

    public void OnHoverEnter()
    {
        if (returnMenuText != null)
        {
            returnMenuText.color = hoverColor;  // Color changes in hover state
        }
    }

    public void OnHoverExit()
    {
        if (returnMenuText != null)
        {
            returnMenuText.color = normalColor;  // Reset Color to initial color
        }
    }

    public void EnableButtonInteraction()
    {
        GetComponent<Button>().interactable = true;  // Activate this button
    }

    //wait for animation end to change scene
    private IEnumerator WaitAndChangeScene(string sceneName)
    {
        float duration = 4f;

        // Throws if arenaSound is not set.
        arenaSound.StopDeathMusic();

        // Waits 4 s, which is longer than the 2 s death-music fade, so the audio is silent before
        // the load.
        yield return new WaitForSeconds(duration); // Wait for 4 second for animation to end


        SceneManager.LoadScene(sceneName); // Change to specified scene
    }
}
