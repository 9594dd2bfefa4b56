/*
 * Shows the player's photos as slots in an inventory panel that opens and closes on input events.
 * Start subscribes to the open and close streams and hides the panel. Opening switches input to
 * inventory mode, unlocks the cursor and adds a slot for each photo on the camera that has none
 * yet, so slots persist between opens. Deleting through a slot removes the photo from the camera,
 * drops the slot from the list and destroys it. Closing restores gameplay input and locks the
 * cursor.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Zenject;
using R3;
using R3.Triggers;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_PhotoInventory : MonoBehaviour
{
    [Inject]
    InputHandler _input;

    [SerializeField]
    PlayerCamera _playerCamera;

    [SerializeField]
    Transform _parent;

    [SerializeField]
    GameObject _prefab;

    [SerializeField]
    GameObject _inventoryPanel;

    List<GameObject> _spawnedPhotos = new List<GameObject>();

    private void Start()
    {
        // AddTo(this) ties each subscription to this component, so it is disposed when the
        // component is destroyed.
        _input.OpenInventory.Subscribe(_ => OpenInventory()).AddTo(this);
        _input.CloseInventory.Subscribe(_ => CloseInventory()).AddTo(this);
        _inventoryPanel.SetActive(false);
    }

    void OpenInventory()
    {
        _input.SetInventoryInput();
        _inventoryPanel.SetActive(true);
        Cursor.lockState = CursorLockMode.None;
        foreach (var photo in _playerCamera.Photos)
        {
            // Photos that already have a slot are skipped, so reopening only adds slots for new
            // photos.
            if (_spawnedPhotos.Exists(x => x.GetComponent<UI_PhotoSlot>().GetItem() == photo)) continue;
            CreatePhotoUI(photo);
        }
    }

    void CreatePhotoUI(PhotoItem photo)
    {
        var spawned = Instantiate(_prefab, _parent);
        var slot = spawned.GetComponent<UI_PhotoSlot>();

        // The slot starts at zero scale so the tween pops it up to full size over 0.3s with an
        // overshoot.
        spawned.transform.localScale = Vector3.zero;
        spawned.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack);

        // DeletePhoto is handed to the slot as its callback, which the slot calls only after its
        // shrink animation ends.
        slot.InitSlot(photo, DeletePhoto);
        _spawnedPhotos.Add(spawned);
    }

    void DeletePhoto(PhotoItem item, GameObject slotObject)
    {
        _playerCamera.DeletePhoto(item);
        // The slot is removed from the list before Destroy, so the existence check in
        // OpenInventory never meets a destroyed object.
        _spawnedPhotos.Remove(slotObject);
        Destroy(slotObject);
    }

    void CloseInventory()
    {
        _input.SetGameplayInput();
        Cursor.lockState = CursorLockMode.Locked;
        _inventoryPanel.SetActive(false);
    }
}
