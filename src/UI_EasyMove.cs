/*
 * Shakes this object's rotation in an endless yoyo loop while enabled and kills the tween when
 * disabled.
 */
using DG.Tweening;
using UnityEngine;

public class UI_EasyMove : MonoBehaviour
{
    private Tween _shake;

    private void OnEnable()
    {
        _shake = transform.DOShakeRotation(duration: 2f, strength: 5f, vibrato: 10, randomness: 90f)
            .SetLoops(-1, LoopType.Yoyo);
    }

    private void OnDisable()
    {
        _shake.Kill();
    }
}
