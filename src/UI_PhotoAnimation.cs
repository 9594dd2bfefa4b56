/*
 * Stacks recently taken photos on the HUD. Each OnTakePhoto event from the player camera fires the
 * camera animation and shutter sound, then spawns a UI_PhotoInstance for the last entry of the
 * camera's Photos list. Before a new card is inserted at the front of _spawnedPhotos, every
 * existing card is moved down by _yOffsetBetweenPhotos. Once the list exceeds _maxVisiblePhotos,
 * its last and oldest entry is told to disappear and is removed from the list.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using R3;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class UI_PhotoAnimation : MonoBehaviour
{
    [Header("Settings")]
    [SerializeField] private float _yOffsetBetweenPhotos = 50f;
    [SerializeField] private int _maxVisiblePhotos = 3;
    [SerializeField] private Vector2 _spawnOffset = new Vector2(500f, 500f); 
    
    [Inject]
    private InputHandler _input;
    [Inject]
    private UI_AudioSource _audioSource;

    [SerializeField] private PlayerCamera _playerCamera;
    [SerializeField] private Animator _cameraAnimator;
    [SerializeField] private RectTransform _photoContainer;
    
    [Header("Prefabs & Assets")]
    [SerializeField] private UI_PhotoInstance _photoPrefab; 

    [Header("Audio")]
    [SerializeField] private AudioClip _audioClip;
    
    private List<UI_PhotoInstance> _spawnedPhotos = new List<UI_PhotoInstance>();

    #region Unity Lifecycle
    private void Start()
    {
        if (DOTween.instance == null) DOTween.Init();
        
        // Подписка на фото сделанное с камеры
        _playerCamera.OnTakePhoto
            .Subscribe(_ => OnTakePhotoPressed())
            .AddTo(this);
    }
    #endregion

    #region Logic Handlers
    private void OnTakePhotoPressed()
    {
        _cameraAnimator.SetTrigger("TakePicture");
        _audioSource.PlayOneShot(_audioClip);
        
        // Вывод последней фото из массива созданных 
        var lastPhoto = _playerCamera.Photos[_playerCamera.Photos.Count - 1];
        AddPictureOnHud(lastPhoto.GetPreview(), lastPhoto.EvidenceText);
    }

    // Метод для отображения последнего сделанного фото на UI
    private void AddPictureOnHud(Sprite photoSprite, string promt = null)
    {
        if (_photoPrefab == null || _photoContainer == null)
        {
            Debug.LogError("UI_PhotoAnimation: Missing References!");
            return;
        }

        // Every card lands on the same spot; older ones differ only by the downward shifts they
        // have received since.
        Vector2 targetPos = new Vector2(-50f, -50f);

        foreach (var photo in _spawnedPhotos)
        {
            // The Unity null check skips cards already destroyed, for example by their own
            // seven-second timeout.
            if (photo != null) photo.MoveDown(_yOffsetBetweenPhotos);
        }

        var newPhoto = Instantiate(_photoPrefab, _photoContainer, false);
        _spawnedPhotos.Insert(0, newPhoto);

        float randomRotation = Random.Range(-7f, 7f);
        newPhoto.SetupAndPlay(photoSprite, promt, targetPos, _spawnOffset, randomRotation);

        ManageStackLimit();
    }

    // Удаление самой старой фото при превышении лимита
    private void ManageStackLimit()
    {
        // Removes at most one card per call, and each call adds one, so the count settles at
        // _maxVisiblePhotos; with the default 3, a fourth photo removes the first.
        if (_spawnedPhotos.Count > _maxVisiblePhotos)
        {
            int lastIndex = _spawnedPhotos.Count - 1;
            var oldestPhoto = _spawnedPhotos[lastIndex];
            if (oldestPhoto != null)
            {
                oldestPhoto.DisappearAndDestroy();
            }
            _spawnedPhotos.RemoveAt(lastIndex);
        }
    }
    #endregion
}
