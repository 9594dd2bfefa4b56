/*
 * Keeps a growing list of reusable AudioSource objects under one parent GameObject made at
 * construction, starting with fifteen idle sources.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioSourcePool
{
    private readonly Transform _parent;
    private const int InitialSize = 15;
    private readonly List<AudioSource> _pool = new List<AudioSource>();

    public AudioSourcePool()
    {
        _parent = new GameObject("[AudioSourcePool]").transform;
        
        for (int i = 0; i < InitialSize; i++)
        {
            CreateNewSource();
        }
    }

    /// <summary>
    /// Returns the first source that is not playing, or adds a new one when all are busy, so the
    /// pool only grows. The source is not reserved until it is played.
    /// </summary>
    public AudioSource Get()
    {
        foreach (var source in _pool)
        {
            if (!source.isPlaying)
                return source;
        }
        return CreateNewSource();
    }

    private AudioSource CreateNewSource()
    {
        var go = new GameObject("PooledAudioSource");
        go.transform.SetParent(_parent);
        var source = go.AddComponent<AudioSource>();
        source.playOnAwake = false;
        _pool.Add(source);
        return source;
    }
}
