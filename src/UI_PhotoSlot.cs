/*
 * Shows one photo as a draggable card with a delete button. InitSlot must run before any drag,
 * because it caches the RectTransform and CanvasGroup that the drag handlers use. It also fills in
 * the preview and text and makes the delete button shrink the card before calling back with the
 * item and this object. A drag lifts the card, moves it with the pointer at a fixed offset, then
 * restores opacity, raycasts and scale.
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_PhotoSlot : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField]
    Image _image;

    [SerializeField]
    TMP_Text _text;

    [SerializeField]
    Button _deleteButton;

    PhotoItem _item;
    RectTransform _rectTransform;
    CanvasGroup _canvasGroup;
    /// <summary>
    /// This is the offset from the pointer to the card's anchored position in the parent's local
    /// space, kept so the card doesn't jump under the pointer.
    /// </summary>
    Vector2 _startDragOffset;

    public void InitSlot(PhotoItem item, Action<PhotoItem, GameObject> onDelete)
    {
        _item = item;
        _rectTransform = GetComponent<RectTransform>();
        _canvasGroup = GetComponent<CanvasGroup>();
        // If the prefab has no CanvasGroup, one is added, since the drag handlers need it.
        if (_canvasGroup == null)
            _canvasGroup = gameObject.AddComponent<CanvasGroup>();

        _image.sprite = _item.GetPreview();
        _text.text = _item.EvidenceText;

        // Old listeners are cleared so that calling InitSlot again doesn't stack delete callbacks.
        _deleteButton.onClick.RemoveAllListeners();
        _deleteButton.onClick.AddListener(() =>
        {
            transform.DOScale(0, 0.2f).SetEase(Ease.InBack).OnComplete(() =>
            {
                onDelete?.Invoke(_item, gameObject);
            });
        });
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // With raycasts off, pointer events pass through the card to whatever lies beneath it
        // while dragging.
        _canvasGroup.blocksRaycasts = false;
        _canvasGroup.alpha = 0.8f;

        transform.DOScale(1.1f, 0.2f);
        transform.DORotate(new Vector3(0, 0, UnityEngine.Random.Range(-5f, 5f)), 0.2f);

        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            _rectTransform.parent as RectTransform,
            eventData.position,
            eventData.pressEventCamera,
            out _startDragOffset);

        // For example, with the card at (100,50) and the pointer at (120,40), the offset is
        // (-20,10); if the pointer later reaches (200,100), the card moves to (180,110).
        _startDragOffset = _rectTransform.anchoredPosition - _startDragOffset;
        // Moving the card to the last sibling draws it above the other slots.
        transform.SetAsLastSibling();
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 localPoint;
        // The card moves only when the screen point maps onto the parent's plane; otherwise it
        // stays where it is.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(
            _rectTransform.parent as RectTransform,
            eventData.position,
            eventData.pressEventCamera,
            out localPoint))
        {
            _rectTransform.anchoredPosition = localPoint + _startDragOffset;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        _canvasGroup.blocksRaycasts = true;
        _canvasGroup.alpha = 1f;

        transform.DOScale(1f, 0.2f).SetEase(Ease.OutBounce);
    }

    public PhotoItem GetItem()
    {
        return _item;
    }
}
