/*
 * Plays a SoundData asset by taking a source from the pool, copying its playback settings onto it
 * and starting it at the given position.
 */
using UnityEngine;

public class SoundService : ISoundService
{
    private readonly AudioSourcePool _pool;

    public SoundService(AudioSourcePool pool)
    {
        _pool = pool;
    }

    /// <summary>
    /// Each property is set on every call because pooled sources keep their previous sound's
    /// settings. A null asset or one without clips plays nothing.
    /// </summary>
    public void Play(SoundData data, Vector3 position = default, bool randomPitch = false, float volumeMultiplier = 1f)
    {
        if (data == null || data.Clips.Length == 0) return;

        var source = _pool.Get();
        source.clip = data.GetRandomClip();
        source.outputAudioMixerGroup = data.Group;
        source.volume = (data.Volume * volumeMultiplier);

        if (randomPitch)
        {
            // With Pitch 1 the result falls between 0.9 and 1.1.
            source.pitch = data.Pitch + UnityEngine.Random.Range(-0.1f, 0.1f);
        }
        else
        {
            source.pitch = data.Pitch;
        }
        
        source.loop = data.Loop;
        
        source.transform.position = position;
        source.spatialBlend = data.SpatialBlend;
        source.minDistance = data.MinDistance;
        source.maxDistance = data.MaxDistance;
        
        source.Play();
    }
}
