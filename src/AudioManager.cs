/*
 * Keeps a configured list of Sound entries and, on Awake, gives each its own AudioSource on this
 * GameObject with the entry's clip, volume, pitch, loop and spatial blend copied over. Play and
 * Stop look a sound up by name and drive its source.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;

    public static AudioManager Instance { get; set; }

    private void Awake()
    {
        Instance = this;

        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;
            s.source.spatialBlend = s.spatialBlend;
        }
    }

    public void Play(string name)
    {
        // Array.Find returns the first match, so with duplicate names only the first entry is
        // used; an unknown name logs a warning and returns.
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning(name + "Adlı Ses Bulunamadı!");
            return;
        }
        s.source.Play();
    }

    public void Stop(string name)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning(name + "Adlı Ses Bulunamadı!");
            return;
        }
        s.source.Stop();
    }
}
