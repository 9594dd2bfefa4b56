using DG.Tweening;
using UnityEngine;

public class UI_EasyMove : MonoBehaviour
{
    private void OnEnable()
    {
        // Loops forever while enabled; Yoyo plays each shake forward then backward.
        transform.DOShakeRotation(duration: 2f, strength: 5f, vibrato: 10, randomness: 90f)
            .SetLoops(-1, LoopType.Yoyo);
    }
}
