/*
 * Runs a loop from Start that waits a random number of seconds, then plays a burst of
 * random-pitched sounds at this object's position, one per second, until OnDestroy cancels it.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Zenject;

public class RandomWindowSound : MonoBehaviour
{
    [SerializeField] private float minSoundInterval = 50f;
    [SerializeField] private float maxSoundInterval = 100f;
    [SerializeField] private int maxSoundSameTime = 3;

    [Inject] private ISoundService _soundService;
    [SerializeField] private SoundData _soundData;

    private  CancellationTokenSource _cts;

    void Start()
    {
        _cts = new CancellationTokenSource();
        StartSoundsLoop(_cts.Token).Forget();
    }

    private async UniTaskVoid StartSoundsLoop(CancellationToken token)
    {
        try
        {
            // Cancellation mostly arrives as an OperationCanceledException from a Delay, which the
            // catch absorbs to end the loop quietly.
            while (!token.IsCancellationRequested)
            {
                // The float Range includes both bounds, so with the defaults each pause lasts 50
                // to 100 seconds.
                float waitTime = UnityEngine.Random.Range(minSoundInterval, maxSoundInterval);

                await UniTask.Delay(TimeSpan.FromSeconds(waitTime), cancellationToken: token);

                // The integer Range excludes its upper bound, hence the +1: with maxSoundSameTime
                // 3 a burst has 1 to 3 sounds.
                int soundsToPlay = UnityEngine.Random.Range(1, maxSoundSameTime + 1);

                for (int i = 0; i < soundsToPlay; i++)
                {
                    _soundService.Play(_soundData, transform.position, true, 1f);
                    await UniTask.Delay(TimeSpan.FromSeconds(1), cancellationToken: token);
                }
            }
        }
        catch (OperationCanceledException)
        {
        }
    }

    void OnDestroy()
    {
        // Cancelling before disposing stops the pending delay, so no sounds play after the object
        // is gone.
        _cts?.Cancel();
        _cts?.Dispose();
    }
}
