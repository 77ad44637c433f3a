using UnityEngine;

/// <summary>
/// Holds the current interactable and dialogue reference; pressing E here does nothing.
/// </summary>
public class Interact : MonoBehaviour
{
    [SerializeField] private DialogueUI dialogueUI;

    public DialogueUI DialogueUI => dialogueUI;

    public IInteractable Interactable { get; set; }



    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E) && Interactable != null)
        {
        }
    }
}
