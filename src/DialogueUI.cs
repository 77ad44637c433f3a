/*
 * Shows a dialogue asset line by line in a text box. Each line is typed out by the
 * TypewriterEffect on the same object; E first skips the typing and then advances. After the last
 * line, the box closes and the player's movement is unlocked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class DialogueUI : MonoBehaviour
{
    [SerializeField] private GameObject dialogueBox;
    [SerializeField] private TMP_Text textLabel;
    [SerializeField] private PlayerController player;
    public bool IsOpen { get; private set; }
    private TypewriterEffect typewriterEffect;

    private void Start()
    {
        // Start hides the box, so IsOpen is false until ShowDialogue runs.
        typewriterEffect = GetComponent<TypewriterEffect>();
        CloseDialogueBox();
    }

    public void ShowDialogue(DialogueObject dialogueObject)
    {
        IsOpen = true;
        dialogueBox.SetActive(true);
        StartCoroutine(StepThroughDialogue(dialogueObject));
    }

    private IEnumerator StepThroughDialogue(DialogueObject dialogueObject)
    {
        foreach (string dialogue in dialogueObject.Dialogue)
        {
            yield return RunTypingEffect(dialogue);
            textLabel.text = dialogue;
            // Waiting one frame lets the E press that skipped the typing pass, because GetKeyDown
            // is true only in the frame of the press. Without it, the same press would also
            // advance the line.
            yield return null;

            yield return new WaitUntil(() => Input.GetKeyDown(KeyCode.E));
        }
        CloseDialogueBox();
        player.UnLockMovement();
    }

    private IEnumerator RunTypingEffect(string dialogue)
    {
        typewriterEffect.Run(dialogue, textLabel);

        while(typewriterEffect.IsRunning)
        {
            yield return null;

            if(Input.GetKeyDown(KeyCode.E))
            {
                typewriterEffect.Stop();
            }
        }
    }

    private void CloseDialogueBox()
    {
        IsOpen = false;
        dialogueBox.SetActive(false);
        textLabel.text = string.Empty;
    }
}
