/*
 * Holds the inspector settings for one named audio clip, plus a hidden slot for the AudioSource
 * that plays it.
 */
using UnityEngine;

[System.Serializable]
public class Sound
{

    public string name;
    public AudioClip clip;

    [Range(0, 1)]
    public float volume;
    [Range(0.1f, 3)]
    public float pitch;
    [Range(0, 1)]
    public float spatialBlend;

    public bool loop;

    [HideInInspector]
    public AudioSource source;
}
