// Stand-in for Unity's UI: graphics, images, canvas groups, sliders, buttons, UnityEvents and the drag
// handlers of the event system.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
    }

    public static class RectTransformUtility
    {
        // The canvas is a screen-space overlay: a screen point maps to the rectangle's local point.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public Material material;
    }

    public class Slider : Behaviour
    {
        private float _value;
        public UnityEvent<float> onValueChanged { get; } = new();

        public float value
        {
            get => _value;
            set
            {
                if (_value == value) return;
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick { get; } = new();
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private Action _listeners;
        public void AddListener(Action call) => _listeners += call;
        public void RemoveAllListeners() => _listeners = null;
        public void Invoke() => _listeners?.Invoke();
    }

    public class UnityEvent<T>
    {
        private Action<T> _listeners;
        public void AddListener(Action<T> call) => _listeners += call;
        public void Invoke(T arg) => _listeners?.Invoke(arg);
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Camera pressEventCamera;
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
