using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using System;

/// <summary>
/// Holds the named sounds, each with its own AudioSource on this GameObject so several clips can
/// play at once. Other scripts reach it through Instance.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;

    /// <summary>
    /// The first AudioManager to wake sets this; later ones leave it unchanged.
    /// </summary>
    public static AudioManager Instance;

    private void Awake()
    {
        // Singleton handling
        if (Instance == null)
        {
            Instance = this;
        }

        // Iterate over sounds to instatiate them
        foreach (Sound s in sounds)
        {
            // Create AudioSource component on gameobject that was attached, the new audio source will take all properties of s
            s.source = gameObject.AddComponent<AudioSource>();

            // Take clip from s component
            s.source.clip = s.clip;

            // Use s component volume and pitch
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
        }
    }

    public void StartAudio()
    {
        // Play the player engine start up sound
        Play("PlayerEngineStart");

        // The theme waits in real time, so it still starts while the game is paused at timeScale
        // 0.
        StartCoroutine(FadeInPlayTheme());
    }

    private IEnumerator FadeInPlayTheme()
    {
        // Play the engine start up sound and then play the theme song
        yield return new WaitForSecondsRealtime(8f);

        // Play with Fade in effect
        Play("Theme", 0f, 0.08f);
    }

    /** Standard play method. */
    public void Play(string name)
    {
        // Play the sound with attached name to method call
        Sound s = Array.Find(sounds, sound => sound.name == name);

        // An unknown name is ignored.
        if (s == null)
        {
            return;
        }

        // Any name containing "Theme" loops, including "DangerTheme".
        if (s.name.Contains("Theme")) {
			s.source.loop = true;
		}
        
        // A sound that is already playing is not restarted, so repeated calls don't cut it off.
        if (!s.source.isPlaying)
        {
            s.source.Play();
        }
    }

    /** Stop the sound with specified name. */
    public void Stop(string name)
    {
        // Find the sound with attached name to method call
        Sound s = Array.Find(sounds, sound => sound.name == name);

        if (s == null)
        {
            return;
        }

        if (s.source.isPlaying)
        {
            s.source.Stop();
        }
    }

    /** Play the sound looping, fading in from the initial volume up to the max volume. */
    public void Play(string name, float initialVolume, float maxVolume)
    {
        // Play the sound with attached name to method call
        Sound s = Array.Find(sounds, sound => sound.name == name);
        // This overload always restarts the clip from the beginning.
        s.source.Play();
        s.source.loop = true;

        // Begin fade in
        s.source.volume = initialVolume;
        StartCoroutine(FadeIn(s, maxVolume));

    }

    private IEnumerator FadeIn(Sound s, float maxVolume)
    {
        // Raise the volume step by step until it reaches the max volume
        while (s.source.volume < maxVolume)
        {
            // Steps run one real second apart, so going from 0 to 0.08 takes about eight seconds.
            // The volume can end up to 0.01 above maxVolume.
            s.source.volume += 0.01f;
            yield return new WaitForSecondsRealtime(1f);
        }
    }
}
