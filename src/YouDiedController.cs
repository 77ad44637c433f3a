using UnityEngine;

/// <summary>
/// Death screen that starts hidden and replays its animations each time it is enabled.
/// </summary>
public class YouDiedController : MonoBehaviour
{
    public Animator youDiedText;       // Animator for You Died - Text
    public Animator background;        // Animator for Background

    /// <summary>
    /// OnEnable has already run before Start, so the first activation plays the animations and then
    /// hides the object.
    /// </summary>
    void Start()
    {
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        // Start animation, when PlayerController enables RetryScene
        ResetAnimators();
    }

    private void ResetAnimators()
    {
        // Alle Animatoren auf einen Startzustand zurücksetzen
        Animator[] animators = GetComponentsInChildren<Animator>();
        foreach (Animator anim in animators)
        {
            // Each child animator needs a state named "Empty", or Play cannot find it and the
            // reset fails.
            anim.Play("Empty", -1, 0f);  // "Empty" is the state to reset to
        }

        if (youDiedText != null)
        {
            youDiedText.SetTrigger("StartAnimation");
        }

        

        if (background != null)
        {
            background.SetTrigger("StartAnimation");
        }
    }
}
