// Stand-in for the Unity engine: audio (clips hold samples, sources hold play state, one microphone that records silence).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Clips keep their samples, but nothing is heard: a source only tracks its start time,
    /// PlayOneShot does nothing, and the microphone's clip stays silent while GetPosition moves
    /// with the real clock.
    /// </summary>
    public sealed class AudioClip : Object
    {
        float[] data;
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return (float)samples / frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return Create(name, lengthSamples, channels, frequency, false, stream);
        }
        // Reads and writes wrap around the end of the clip, as Unity's do.
        public bool GetData(float[] target, int offsetSamples)
        {
            for (int i = 0; i < target.Length; i++) target[i] = data[(offsetSamples * channels + i) % data.Length];
            return true;
        }
        public bool SetData(float[] source, int offsetSamples)
        {
            for (int i = 0; i < source.Length; i++) data[(offsetSamples * channels + i) % data.Length] = source[i];
            return true;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        float startedAt;
        bool playing;
        public AudioClip clip { get; set; }
        public float volume = 1, pitch = 1;
        public bool loop, mute, playOnAwake = true;
        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.realtimeSinceStartup - startedAt < clip.length); }
        }
        public float time
        {
            get { return clip == null ? 0 : playing ? (Time.realtimeSinceStartup - startedAt) % clip.length : 0; }
            set { startedAt = Time.realtimeSinceStartup - value; }
        }
        public int timeSamples
        {
            get { return clip == null ? 0 : (int)(time * clip.frequency); }
            set { time = clip == null ? 0 : (float)value / clip.frequency; }
        }
        public void Play() { playing = true; startedAt = Time.realtimeSinceStartup; }
        /// <summary>
        /// The delay is ignored and playback starts at once, where Unity waits that many samples.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        public void PlayOneShot(AudioClip c) { }
    }

    public static class Microphone
    {
        const string Device = "Built-in Microphone";
        static AudioClip recording;
        static bool looping;
        static float startedAt;

        public static string[] devices { get { return new[] { Device }; } }
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            recording = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false, false);
            looping = loop;
            startedAt = Time.realtimeSinceStartup;
            return recording;
        }
        public static void End(string deviceName) { recording = null; }
        static float Elapsed { get { return Time.realtimeSinceStartup - startedAt; } }
        public static bool IsRecording(string deviceName) { return recording != null && (looping || Elapsed < recording.length); }
        public static int GetPosition(string deviceName)
        {
            if (recording == null) return 0;
            int pos = (int)(Elapsed * recording.frequency);
            return looping ? pos % recording.samples : Math.Min(pos, recording.samples);
        }
        public static void GetDeviceCaps(string deviceName, out int minFreq, out int maxFreq) { minFreq = 0; maxFreq = 0; }
    }
}
