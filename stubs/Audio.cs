// Stand-in for UnityEngine's audio: AudioSource, AudioClip, AudioListener and UnityEngine.Audio.AudioMixer (no sound; keeps state).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal AudioClip(string name, float length = 1) { this.name = name; this.length = length; }
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        [NonSerialized] bool playing;
        [NonSerialized] double end;
        internal readonly List<string> played = new List<string>();
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool isPlaying => playing && (loop || Time.realtimeSinceStartup < end);
        public void Play()
        {
            if (!clip) return;
            playing = true;
            end = Time.realtimeSinceStartup + clip.length;
            played.Add(clip.name);
        }
        public void Pause() => playing = false;
        public void Stop() => playing = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { if (clip) played.Add(clip.name); }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        internal AudioMixer(string name) { this.name = name; }
        /// <summary>
        /// Always returns true and stores nothing, unlike Unity, which returns false when the mixer
        /// has no exposed parameter of that name.
        /// </summary>
        public bool SetFloat(string name, float value) => true;
    }
}
