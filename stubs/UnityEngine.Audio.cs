// Stand-in for the Unity engine's audio: clips, sources that print each sound they play, and a mixer
// with exposed parameters.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new() { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        private float _volume = 1;
        private double _end;
        private AudioClip _playing;
        public AudioClip clip;
        public AudioMixerGroup outputAudioMixerGroup;
        public float pitch = 1, spatialBlend, minDistance = 1, maxDistance = 500;
        public bool loop, playOnAwake = true;

        public float volume
        {
            get => _volume;
            set => _volume = Mathf.Clamp01(value);
        }

        /// <summary>
        /// The end time is unscaled time plus the clip's length and ignores pitch, while in Unity a
        /// higher pitch ends playback sooner.
        /// </summary>
        public bool isPlaying => _playing != null && (loop || Time.unscaledTimeAsDouble < _end);

        public void Play()
        {
            _playing = clip;
            _end = Time.unscaledTimeAsDouble + clip.length;
            Print(clip, volume);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Print(clip, volume * volumeScale);

        /// <summary>
        /// Playing only writes a line to the console; no sound is produced, unlike Unity's
        /// AudioSource.
        /// </summary>
        private void Print(AudioClip clip, float playVolume)
        {
            var group = outputAudioMixerGroup;
            string level = group != null && group.audioMixer.GetFloat(group.volumeParameter, out var dB) ? $" {dB:0.#} dB" : "";
            Console.WriteLine($"[audio] {clip?.name} from {gameObject.name} vol {playVolume:0.##} pitch {pitch:0.##} group {group?.name ?? "none"}{level}");
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _exposed = new();

        public AudioMixer(string name, params string[] exposedParameters)
        {
            this.name = name;
            foreach (var parameter in exposedParameters) _exposed[parameter] = 0;
        }

        public bool SetFloat(string name, float value)
        {
            if (!_exposed.ContainsKey(name)) return false;
            _exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => _exposed.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object
    {
        public readonly AudioMixer audioMixer;
        // The mixer parameter exposed as this group's volume.
        public readonly string volumeParameter;

        public AudioMixerGroup(string name, AudioMixer audioMixer, string volumeParameter) =>
            (this.name, this.audioMixer, this.volumeParameter) = (name, audioMixer, volumeParameter);
    }
}
