/*
 * Asset that holds an ordered list of dialogue lines.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Dialogue/DialogueObject")]
public class DialogueObject : ScriptableObject
{
    [SerializeField] [TextArea] private string[] dialogue; 

    public string[] Dialogue => dialogue; 
}
