// Stand-in for the Unity engine: audio played for a clip's length, and the particle system.
namespace UnityEngine
{
    /// <summary>
    /// A blank clip: the stand-in keeps only its length.
    /// </summary>
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        bool playing;
        float endsAt;

        /// <summary>
        /// A clip that isn't looping stops after its length, in real time.
        /// </summary>
        public bool isPlaying => playing && (loop || Time.realtime < endsAt);

        public void Play()
        {
            playing = true;
            endsAt = Time.realtime + (clip == null ? 0 : clip.length);
        }

        public void Stop() => playing = false;
    }

    public class ParticleSystem : Component
    {
        Color color;

        public bool isPlaying { get; private set; }

        public MainModule main => new MainModule(this);

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        /// <summary>
        /// Writes through to its particle system.
        /// </summary>
        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) => this.system = system;

            public Color startColor
            {
                get => system.color;
                set => system.color = value;
            }
        }
    }
}

namespace UnityEngine.Audio
{
    // Stand-in: only so that the game's `using UnityEngine.Audio;` resolves.
    internal class AudioMixer { }
}
