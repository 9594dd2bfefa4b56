/*
 * Animates one photo card on the HUD from spawn to removal. SetupAndPlay places the card at the
 * target plus an offset, tilted 15 degrees past its final rotation, scaled 1.5 and transparent,
 * then starts PhotoLifeCycle. PhotoLifeCycle tweens the card into its target pose in a sequence
 * whose id is the game object, while DevelopPhotoAsync drives the material's _Step from 0 toward
 * 1. After seven seconds the card calls DisappearAndDestroy, which the owner may also call
 * earlier; _isDisappearing makes it run once and stops MoveDown from shifting a leaving card.
 * OnDestroy frees the copied material and kills tweens tagged with the object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using System;
using Cysharp.Threading.Tasks;

[RequireComponent(typeof(CanvasGroup))]
public class UI_PhotoInstance : MonoBehaviour
{
    [SerializeField] private Image _photoImage;
    [SerializeField] private CanvasGroup _canvasGroup;
    [SerializeField] private TMP_Text _text;
    [SerializeField] private RectTransform _rectTransform;

    private Material _uniqueMaterial;
    private bool _isDisappearing;

    private void Awake()
    {
        if (_canvasGroup == null) _canvasGroup = GetComponent<CanvasGroup>();
        if (_rectTransform == null) _rectTransform = GetComponent<RectTransform>();
    }

    // Метод, которые будет испольняться в дочернем объекте родителя 
    public void SetupAndPlay(Sprite photoSprite, string promt, Vector2 targetPos, Vector2 offset, float rotation)
    {
        // Анимацию удаления с идентификатором на данный объект
        DOTween.Kill(gameObject);

        // Установка скриптов и компонентов во время спавна
        _photoImage.sprite = photoSprite;
        _text.text = promt;

        // Only a non-default material is copied, so setting _Step affects this card alone; with
        // the default sprite shader _uniqueMaterial stays null and the develop loop returns at
        // once.
        if (_photoImage.material != null && _photoImage.material.shader.name != "Sprites/Default")
        {
            _uniqueMaterial = new Material(_photoImage.material);
            _photoImage.material = _uniqueMaterial;
        }

        _rectTransform.anchoredPosition = targetPos + offset;
        _rectTransform.localRotation = Quaternion.Euler(0, 0, rotation + 15f);
        _rectTransform.localScale = Vector3.one * 1.5f;
        _canvasGroup.alpha = 0;

        PhotoLifeCycle(targetPos, rotation).Forget();
    }

    // Анимация появления и ожидание исчезновения спустя некоторое время + определенная анимация исчезновения
    private async UniTaskVoid PhotoLifeCycle(Vector2 targetPos, float rotation)
    {
        // Using the game object as id lets the DOTween.Kill(gameObject) calls in SetupAndPlay,
        // DisappearAndDestroy and OnDestroy stop this sequence.
        var seq = DOTween.Sequence().SetId(this.gameObject);
        seq.Join(_rectTransform.DOAnchorPos(targetPos, 0.7f).SetEase(Ease.OutBack));
        seq.Join(_canvasGroup.DOFade(1, 4f));
        seq.Join(_rectTransform.DOLocalRotate(new Vector3(0, 0, rotation), 0.6f));
        seq.Join(_rectTransform.DOScale(1f, 0.5f));
        // Independent update lets the intro play even while Time.timeScale is 0, like the other
        // tweens in this class.
        seq.SetUpdate(true);
        seq.SetLink(this.gameObject);

        // Проявка нашего фото на холсте
        DevelopPhotoAsync(2.5f).Forget();

        // The destroy token cancels the wait if the card is destroyed first, so the timeout never
        // acts on a dead object.
        await UniTask.Delay(TimeSpan.FromSeconds(7), cancellationToken: this.GetCancellationTokenOnDestroy());

        if (!_isDisappearing)
        {
            DisappearAndDestroy();
        }
    }

    // Смещение фото вниз 
    public void MoveDown(float yOffset) 
    {
        if (_isDisappearing) return;

        _rectTransform.DOAnchorPosY(_rectTransform.anchoredPosition.y - yOffset, 0.5f).SetEase(Ease.InOutQuad).SetUpdate(true);
    }

    // Анимация исчезновения 
    public void DisappearAndDestroy() 
    {
        if (_isDisappearing) return;
        _isDisappearing = true;

        DOTween.Kill(gameObject);

        _rectTransform.DOScale(0.5f, 0.4f).SetEase(Ease.InBack).SetUpdate(true);
        // Destruction waits for the 0.3 s fade, which ends before the 0.4 s scale tween does.
        _canvasGroup.DOFade(0, 0.3f)
            .SetUpdate(true)
            .OnComplete(() => Destroy(gameObject));
    }

    // Проявка фотографии при помощи шейдера
    private async UniTaskVoid DevelopPhotoAsync(float duration)
    {
        float elapsed = 0f;
        while (elapsed < duration)
        {
            // this == null uses Unity's destroyed-object check, stopping the loop once the card is
            // gone.
            if (this == null || _uniqueMaterial == null) return;
            elapsed += Time.deltaTime;
            // Progress is elapsed over duration; with 2.5 s, _Step is 0.4 after 1 s, and on the
            // last frame it can slightly exceed 1.
            _uniqueMaterial.SetFloat("_Step", elapsed / duration);
            await UniTask.Yield();
        }
    }

    // Очистка созданных данных 
    private void OnDestroy()
    {
        if (_uniqueMaterial != null) 
        {
            Destroy(_uniqueMaterial);
        }
        DOTween.Kill(gameObject);
    }
}
