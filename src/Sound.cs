/*
 * Inspector entry naming a clip with its volume and pitch; AudioManager fills source at runtime.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;

[System.Serializable]
public class Sound
{
    public string name;

    public AudioClip clip;


    [Range(0f, 1f)]
    public float volume;

    [Range(.1f, 3f)]
    public float pitch;

    [HideInInspector]
    public AudioSource source;
}
