/*
 * In-game photo camera. A TakePhoto input fires a flash, captures the screen at the end of the
 * frame through the photo manager, and records the saved file as a PhotoItem. Each shot raycasts
 * from the screen centre for an evidence object; its prompt becomes the photo's caption, and it
 * may mark a task. Subscribers to OnTakePhoto hear of each new photo. DeletePhoto and
 * ClearAllPhotos remove entries along with their files and previews.
 */
using DG.Tweening;
using R3;
using R3.Triggers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using System;

public class PlayerCamera : MonoBehaviour
{
    private List<PhotoItem> _photos = new List<PhotoItem>();
    private Subject<Unit> _onTakePhoto = new Subject<Unit>();

    public IReadOnlyList<PhotoItem> Photos => _photos;
    public Observable<Unit> OnTakePhoto => _onTakePhoto;

    [Inject] private PhotoManager _photoManager;
    [Inject] private TaskManager _taskManager;
    [Inject] private InputHandler _inputHandler;
    [SerializeField] private Light _camLight;
    private Camera _camera;

    private void Start()
    {
        _camera = Camera.main;

        _inputHandler.TakePhoto
            .Subscribe(_ => TakePicture())
            .AddTo(this);
    }

    private void Update()
    {
        if(_camLight.intensity > 0)
        {
            // The flash fades at 40 per second, so the intensity of 20 set for a shot fades in
            // about half a second.
            _camLight.intensity -= Time.deltaTime * 40f;
        }
    }

    private void TakePicture()
    {
        StartCoroutine(AddPicture());
    }

    IEnumerator AddPicture()
    {
        _camLight.intensity = 20;
        // Waiting for the end of the frame lets the frame with the lit flash finish rendering
        // before the capture.
        yield return new WaitForEndOfFrame();
        string path = _photoManager.CaptureAndSavePhoto(1920, 1080);
        AddPhoto(path);
        Debug.Log("Фото сохранено: " + path);
    }

    private void AddPhoto(string filePath)
    {
        string taskInfo = CheckEvidence();
        // When no evidence is hit, the caption is the placeholder ???, which also marks the photo
        // as not evidence.
        if (taskInfo == null)
            taskInfo = "???";

        PhotoItem newItem = new PhotoItem
        {
            filePath = filePath,
            EvidenceText = taskInfo,
            IsEvidence = taskInfo != "???"
        };

        newItem.LoadPreview(_photoManager);
        _photos.Add(newItem);
        _onTakePhoto.OnNext(Unit.Default);
    }

    public void DeletePhoto(PhotoItem item)
    {
        _photos.Remove(item);
        _photoManager.DeletePhoto(item.filePath);
        item.UnloadPreview();
    }

    private string CheckEvidence()
    {
        Vector3 center = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        Ray ray = _camera.ScreenPointToRay(center);

        // Only objects within 2 units along the centre ray count.
        if (Physics.Raycast(ray, out RaycastHit hit, 2))
        {
            if (hit.collider.gameObject.TryGetComponent(out IEvidence component))
            {
                // Only GeneralEvidance reports its task number to the task manager; other
                // IEvidence types just supply a prompt.
                if (component is GeneralEvidance evidence)
                {
                    _taskManager.CheckTask(evidence.TaskNumber);
                }
                return component.GetPromt();
            }
        }

        return null;
    }

    public void ClearAllPhotos()
    {
        foreach (var photo in _photos)
        {
            _photoManager.DeletePhoto(photo.filePath);
            photo.UnloadPreview();
        }
        _photos.Clear();
    }

    private void OnDestroy()
    {
        ClearAllPhotos();
        foreach (var photo in _photos)
            photo.UnloadPreview();

        // Photo files are passed for deletion before the photo manager is disposed.
        _photoManager.Dispose();
    }
}
