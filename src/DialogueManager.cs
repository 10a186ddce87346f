/*
 * Plays a Dialogue one sentence at a time with a typewriter effect. StartDialogue copies the
 * sentences into a queue, disables the tables and shows the first line. Each DisplayNextSentence
 * call either finishes the line being typed or dequeues and types the next one. An empty queue
 * ends the dialogue: the panel is hidden, Spawner.isStarted is set and the tables are enabled
 * again. The queue is created in Start, so StartDialogue must not run before that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class DialogueManager : MonoBehaviour
{
    public TextMeshProUGUI dialogueText;
    public Animator anim;

    public float waitTime;

    private Queue<Dialoguetext> sentences;

    public bool isTalking, isTyping;

    private Dialoguetext _sentence; 

    public static DialogueManager Instance { get; set; }

    public GameObject dialogueHolder;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        sentences = new Queue<Dialoguetext>();
    }

    public void StartDialogue(Dialogue dialogue)
    {
        isTalking = true;
        isTyping = false;
        sentences.Clear();

        GameManager.Instance.DisableTables();

        for(int i = 0; i < dialogue.sentences.Length; i++)
        {
            Dialoguetext s = new Dialoguetext(dialogue.sentences[i].sentence);
            sentences.Enqueue(s);
        }

        DisplayNextSentence();
    }

    public void DisplayNextSentence()
    {
        // A call while a line is typing completes it at once instead of advancing.
        if (isTyping)
        {
            StopAllCoroutines();
            isTyping = false;
            dialogueText.text = _sentence.sentence;
            return;
        }

        if(sentences.Count == 0)
        {
            EndDialogue();
            return;
        }

        _sentence = sentences.Dequeue();
        StopAllCoroutines();
        StartCoroutine(TypeSentence(_sentence.sentence));
        dialogueText.transform.parent.parent.GetComponent<Animator>().SetTrigger("next");
    }

    IEnumerator TypeSentence(string sentence)
    {
        dialogueText.text = "";
        isTyping = true;
        foreach (char letter in sentence.ToCharArray())
        {
            dialogueText.text += letter;
            // One character per waitTime seconds: a 20-character line at 0.05 takes one second.
            yield return new WaitForSeconds(waitTime);
        }
        isTyping = false;
    }

    public void EndDialogue()
    {
        dialogueText.transform.parent.parent.gameObject.SetActive(false);
        Spawner.Instance.isStarted = true;

        GameManager.Instance.EnableTables();

        isTalking = false;
    }
} 
