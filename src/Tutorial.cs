/*
 * Starts its dialogue on every enable. Each click stops its coroutines, then shows the next
 * sentence.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public void OnClickTutorialScreen()
    {
        StopAllCoroutines();
        DialogueManager.Instance.DisplayNextSentence();
    }

    private void OnEnable()
    {
        GetComponent<DialogueTrigger>().TriggerDialogue();
    }
}
