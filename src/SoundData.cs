/*
 * Asset describing one sound: candidate clips, mixer group, volume, pitch, 3D distances and
 * looping, all copied onto a pooled source.
 */
using UnityEngine;
using UnityEngine.Audio;

[CreateAssetMenu(fileName = "NewSoundData", menuName = "Audio/Sound Data")]
public class SoundData : ScriptableObject
{
    public AudioClip[] Clips;
    public AudioMixerGroup Group;
    
    [Range(0f, 1f)] public float Volume = 1f;
    [Range(0.5f, 1.5f)] public float Pitch = 1f;

    
    [Header("3D Settings")]
    [Range(0f, 1f)] public float SpatialBlend = 1f;

    public float MinDistance = 1f;
    public float MaxDistance = 50f;
    
    public bool Loop;

    /// <summary>
    /// Picks uniformly, and an empty array would throw.
    /// </summary>
    public AudioClip GetRandomClip() => Clips[UnityEngine.Random.Range(0, Clips.Length)];
}
