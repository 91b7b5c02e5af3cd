// Stand-in for the engine API: audio sources, clips and mixers, written for this project's
// scripts. Nothing is played; each keeps what it was told so the host can read it.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AudioType
    {
        UNKNOWN = 0,
        OGGVORBIS = 14,
        WAV = 20,
        MPEG = 13
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }

        internal AudioClip(string name, byte[] bytes) : this(name)
        {
            this.bytes = bytes;
        }

        // The file's contents when read through the web request, else null.
        public byte[] bytes { get; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public bool isPlaying { get; private set; }

        public AudioClip lastOneShot { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            lastOneShot = clip;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return values.TryGetValue(name, out value);
        }
    }
}
