/*
 * Wraps a single AudioSource so other classes can play one-shot clips through it.
 */
using UnityEngine;
using Zenject;

public class UI_AudioSource
{
    private AudioSource _source;
    public UI_AudioSource(AudioSource source)
    {
        _source = source;
    }

    public void PlayOneShot(AudioClip clip)
    {
        _source.PlayOneShot(clip);
    }
}
