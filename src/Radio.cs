/*
 * Each interaction swaps the attached AudioSource's clip for a random clip from the serialized
 * sound data and plays it.
 */
using UnityEngine;

public class Radio : MonoBehaviour, IInteractable
{
    [SerializeField] private SoundData _data;

    private AudioSource _source;

    private void Start()
    {
        // Interact relies on this cached AudioSource, so it must run after Start.
        _source = GetComponent<AudioSource>();
    }

    public bool CanInteract() => true;

    public void Interact()
    {
        ChangeMusic();
    }

    private void ChangeMusic()
    {
        _source.clip = _data.GetRandomClip();
        _source.Play();
    }
}
