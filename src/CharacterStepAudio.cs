/*
 * Plays footstep sounds from the rigidbody's horizontal speed. Start copies the SoundData settings
 * onto the AudioSource, and Update waits out a timer before it plays the next step.
 */
using UnityEngine;

public class CharacterStepAudio : MonoBehaviour
{
    [SerializeField] private float _stepInterval = 1f;

    [SerializeField] private SoundData _data;
    [SerializeField] private AudioSource _source;

    private float _timer = 0f;

    private Rigidbody _rb;

    private void Start()
    {
        _rb = GetComponent<Rigidbody>();

        _source.outputAudioMixerGroup = _data.Group; 
        _source.volume = _data.Volume;
        _source.pitch = _data.Pitch;
        _source.loop = _data.Loop;
        _source.spatialBlend = _data.SpatialBlend;
        _source.minDistance = _data.MinDistance;
        _source.maxDistance = _data.MaxDistance;
    }

    private void Update()
    {
        Vector2 velocity = new Vector2(_rb.linearVelocity.x, _rb.linearVelocity.z);

        if (_timer > 0)
        {
            _timer -= Time.deltaTime;
            return;
        }

        // Above 2 units per second, steps come twice as often; between 1 and 2 they come at the
        // base interval; at 1 or below no step plays. With an interval of 1, moving at 3 gives a
        // step every 0.5 s.
        if (velocity.magnitude > 2)
        {
            _timer = _stepInterval / 2f;
            PlayStep();
        }

        else if (velocity.magnitude > 1)
        {
            _timer = _stepInterval;
            PlayStep();
        }
    }

    private void PlayStep()
    {
        // Each step's pitch varies by up to 0.2 around the configured pitch.
        _source.pitch = _data.Pitch + Random.Range(-0.2f, 0.2f);
        _source.PlayOneShot(_data.GetRandomClip());
    }
}
