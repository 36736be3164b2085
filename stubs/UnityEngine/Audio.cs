// Stand-in for Unity's audio: AudioClip (a float sample buffer), AudioSource (play state over game time), AudioListener and Microphone (records silence).
using System;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioClip : Object
    {
        float[] buffer = new float[0];
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, buffer = new float[lengthSamples * channels] };
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream) =>
            Create(name, lengthSamples, channels, frequency, stream);

        public bool GetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels, n = Math.Max(0, Math.Min(data.Length, buffer.Length - start));
            if (n > 0) Array.Copy(buffer, start, data, 0, n);
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels, n = Math.Max(0, Math.Min(data.Length, buffer.Length - start));
            if (n > 0) Array.Copy(data, 0, buffer, start, n);
            return true;
        }
    }

    public class AudioListener : Behaviour { }

    // Play state follows game time: a looping source plays until stopped, another stops when its clip has played through.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// These settings are only stored: the stub makes no sound, and of them only pitch is read,
        /// to scale play time and one-shot length, while in Unity they shape the audio that is
        /// heard.
        /// </summary>
        public float volume = 1f, pitch = 1f, minDistance = 1f, maxDistance = 500f;
        public bool loop, mute, bypassEffects, playOnAwake = true;
        public AudioRolloffMode rolloffMode;

        bool playing, paused;
        float startTime, startOffset, pausedAt, oneShotEnd = float.MinValue;

        float Elapsed => Math.Max(0f, (Time.time - startTime) * pitch) + startOffset;
        bool MainPlaying => playing && clip != null && (loop || Elapsed < clip.length);

        public bool isPlaying => MainPlaying || Time.time < oneShotEnd;

        public float time
        {
            get
            {
                if (paused) return pausedAt;
                if (!MainPlaying) return 0f;
                float len = clip != null ? clip.length : 0f;
                return loop && len > 0 ? Elapsed % len : Elapsed;
            }
            set
            {
                if (paused) { pausedAt = value; return; }
                startTime = Time.time; startOffset = value;
            }
        }

        public void Play() => PlayDelayed(0f);
        public void PlayDelayed(float delay) { playing = true; paused = false; startTime = Time.time + delay; startOffset = 0f; }
        public void Stop() { playing = false; paused = false; oneShotEnd = float.MinValue; }
        public void Pause()
        {
            if (!MainPlaying) return;
            pausedAt = time; playing = false; paused = true;
        }
        public void PlayOneShot(AudioClip shot) => PlayOneShot(shot, 1f);
        public void PlayOneShot(AudioClip shot, float volumeScale)
        {
            if (shot == null) return;
            oneShotEnd = Math.Max(oneShotEnd, Time.time + shot.length / (pitch > 0 ? pitch : 1f));
        }
    }

    public static class Microphone
    {
        const string DeviceName = "Built-in Microphone";
        static AudioClip recording;
        static bool loopRec;
        static float recStart;

        // Settable so the host or a test can unplug the microphone (an empty list).
        public static string[] devices { get; set; } = { DeviceName };

        /// <summary>
        /// The device name is ignored and nothing is captured: the clip keeps the zeros its buffer
        /// was created with, whereas Unity writes the microphone's sound into it.
        /// </summary>
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            recording = AudioClip.Create(DeviceName, lengthSec * frequency, 1, frequency, false);
            loopRec = loop;
            recStart = Time.time;
            return recording;
        }

        public static void End(string deviceName) => recording = null;
        public static bool IsRecording(string deviceName) => recording != null && (loopRec || Time.time - recStart < recording.length);
        public static void GetDeviceCaps(string deviceName, out int minFreq, out int maxFreq) { minFreq = 0; maxFreq = 0; }
        internal static void ResetState() { recording = null; devices = new[] { DeviceName }; }
    }
}
