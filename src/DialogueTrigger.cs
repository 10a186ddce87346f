/*
 * Hands its Dialogue to the scene's DialogueManager; it can also be run from the Inspector context
 * menu.
 */
using UnityEngine;

public class DialogueTrigger : MonoBehaviour
{
    public Dialogue dialogue;

    [ContextMenu("Trigger Dialogue")]
    public void TriggerDialogue()
    {
        FindObjectOfType<DialogueManager>().StartDialogue(dialogue);
    }    
}
