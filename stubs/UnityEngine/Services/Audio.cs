// Stand-in for the Unity engine's AudioClip, AudioSource and Microphone (UnityEngine), for running the scripts without Unity.
using System;

namespace UnityEngine
{
    /// <summary>Real sample data (interleaved floats); a placeholder clip is one second of silence.</summary>
    public class AudioClip : Object
    {
        float[] data;

        public AudioClip() : this(44100, 1, 44100) { }

        AudioClip(int lengthSamples, int channels, int frequency)
        {
            samples = lengthSamples;
            this.channels = channels;
            this.frequency = frequency;
        }

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return (float)samples / frequency; } }

        float[] Data { get { return data ?? (data = new float[samples * channels]); } }

        /// <summary>
        /// The stream argument is ignored and every sample is held in memory.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip(lengthSamples, channels, frequency) { name = name };
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            Array.Copy(Data, offsetSamples * channels, data, 0, Math.Min(data.Length, Data.Length - offsetSamples * channels));
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            Array.Copy(data, 0, Data, offsetSamples * channels, Math.Min(data.Length, Data.Length - offsetSamples * channels));
            return true;
        }
    }

    /// <summary>Plays for the clip's length of game time (forever when looping).</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        bool playing, paused;
        float startedAt, pausedAt, oneShotsEnd;

        public bool isPlaying
        {
            get
            {
                if (Time.time < oneShotsEnd) return true;
                if (!playing || paused || clip == null) return false;
                if (!loop && Time.time - startedAt >= clip.length) playing = false;
                return playing;
            }
        }

        public void Play()
        {
            if (paused) startedAt += Time.time - pausedAt;
            else startedAt = Time.time;
            playing = true;
            paused = false;
        }

        public void Pause()
        {
            if (!playing || paused) return;
            paused = true;
            pausedAt = Time.time;
        }

        public void Stop()
        {
            playing = paused = false;
            oneShotsEnd = 0f;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) oneShotsEnd = Math.Max(oneShotsEnd, Time.time + clip.length);
        }
    }

    /// <summary>Records silence: the clip is made at Start, the position grows with game time.</summary>
    public static class Microphone
    {
        static AudioClip clip;
        static bool looping;
        static float startedAt;

        /// <summary>
        /// The device name is ignored and the clip is always mono, whereas Unity records from the
        /// named or default microphone.
        /// </summary>
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            looping = loop;
            startedAt = Time.time;
            return clip;
        }

        public static void End(string deviceName)
        {
            clip = null;
        }

        public static bool IsRecording(string deviceName)
        {
            return clip != null && (looping || Elapsed < clip.samples);
        }

        public static int GetPosition(string deviceName)
        {
            if (clip == null) return 0;
            long n = Elapsed;
            return (int)(looping ? n % clip.samples : Math.Min(n, clip.samples));
        }

        static long Elapsed { get { return (long)Math.Round((Time.time - startedAt) * clip.frequency); } }
    }
}
