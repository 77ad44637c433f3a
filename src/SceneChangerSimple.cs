/*
 * Loads the named scene immediately, with no fade or delay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChangerSimple : MonoBehaviour
{
    public void ChangeScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
