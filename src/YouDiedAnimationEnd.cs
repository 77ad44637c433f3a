using UnityEngine;

/// <summary>
/// Called by an animation event to start both death-screen button animations once the "You Died"
/// animation ends.
/// </summary>
public class YouDiedAnimationEnd : MonoBehaviour
{
    // Animator for the Buttons
    public Animator buttonPlayAnimator;
    public Animator buttonMenuAnimator;

    // This method is called by the Animation Event at the end of the "You Died" animation
    public void OnAnimationEnd()
    {
        if (buttonPlayAnimator != null)
        {
            buttonPlayAnimator.SetTrigger("StartAnimation");  // Starts the animation for ButtonPlay
        }

        if (buttonMenuAnimator != null)
        {
            buttonMenuAnimator.SetTrigger("StartAnimation");  // Starts the animation for ButtonMenu
        }
    }
}
