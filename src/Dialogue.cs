/*
 * Serializable containers for a list of dialogue lines, each edited in the Inspector with a
 * multi-line text area.
 */
using UnityEngine;

[System.Serializable]
public class Dialogue
{
    public Dialoguetext[] sentences;
}

[System.Serializable]
public class Dialoguetext
{
    [TextArea(3, 10)]
    public string sentence;

    public Dialoguetext(string _sentence)
    {
        sentence = _sentence;
    }
}
