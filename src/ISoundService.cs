/*
 * Contract for playing SoundData; position defaults to the zero vector and the volume multiplier
 * to 1.
 */
using UnityEngine;
public interface ISoundService
{
    public void Play(SoundData data,Vector3 position = default,
    bool randomPitch = false, float volumeMultiplier = 1f) ;
}
