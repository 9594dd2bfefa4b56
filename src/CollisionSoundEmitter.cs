/*
 * Plays a collision sound at the first contact point when a hit is fast enough, letting at most
 * one collision through every 300 ms.
 */
using System;
using R3;
using UnityEngine;
using Zenject;

public class CollisionSoundEmitter : MonoBehaviour
{
    [SerializeField] private float _minImpulse = 0.5f;
    private Subject<Collision> _collisionSubject = new();
    
    [Inject] private ISoundService _soundService;
    [SerializeField] private SoundData _collisionSound;

    private void Start()
    {
        // ThrottleFirst forwards one collision and drops the rest for 300 ms. The speed check runs
        // after it, so a soft hit still uses up the window.
        _collisionSubject.ThrottleFirst(TimeSpan.FromMilliseconds(300))
            .Subscribe((c) => PlayHitSound(c))
            .AddTo(this);
    }
    
    private void OnCollisionEnter(Collision collision)
    {
        _collisionSubject.OnNext(collision);
    }
    private void PlayHitSound(Collision collision)
    {
        var impulse = collision.relativeVelocity.magnitude;

        if (impulse > _minImpulse)
        {
            // A relative speed of 5 gives volume scale 0.5, and 10 or more gives full volume.
            float volumeScale = Mathf.Clamp01(impulse / 10f);
            _soundService.Play(_collisionSound, collision.contacts[0].point, true, volumeScale);
        }
    }
}
