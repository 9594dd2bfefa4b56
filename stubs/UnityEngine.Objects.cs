// Stand-in for the Unity engine's object model: objects, game objects, components, behaviours and
// transforms, with the messages Unity sends to behaviours and its attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool _destroyed;

        private static bool Alive(Object o) => o is not null && !o._destroyed;
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override string ToString() => name;

        public static void Destroy(Object obj)
        {
            if (obj is not null) PlayerLoop.Destroyed.Add(obj);
        }

        /// <summary>
        /// worldPositionStays is ignored, so the copy always keeps the source's local pose under
        /// the new parent; Unity keeps the world pose when it is true.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent = null, bool worldPositionStays = false) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Clone(source, parent, map);
            copy.name = source.name + "(Clone)";
            foreach (var (from, to) in map)
                if (to is Component component) CopyFields(from, component, map);
            copy.SetActive(source._activeSelf);
            return (T)map[original];
        }

        private static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? [typeof(RectTransform)] : []) { tag = source.tag };
            // The root copy wakes only once all fields are copied; the copy keeps its local pose.
            copy._activeSelf = map.Count > 0 && source._activeSelf;
            copy.transform.SetParent(parent, false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source._components.Skip(1)) map[component] = copy.AddComponent(component.GetType());
            foreach (var child in source.transform._children) Clone(child.gameObject, copy.transform, map);
            return copy;
        }

        // Copies what Unity serializes: public and [SerializeField] fields; references into the
        // copied hierarchy point to the copy.
        private static void CopyFields(Object from, Component to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unlike Unity, public fields marked [NonSerialized] are copied too, and
                    // lists, arrays and plain classes are shared with the source rather than
                    // copied, with Object references inside them left pointing at the originals.
                    if (field.IsInitOnly || !field.IsPublic && !field.IsDefined(typeof(SerializeField))) continue;
                    var value = field.GetValue(from);
                    field.SetValue(to, value is Object o && map.TryGetValue(o, out var mapped) ? mapped : value);
                }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new();
        internal bool _activeSelf = true, _prefab;
        public string tag = "Untagged";

        public GameObject(string name = "GameObject", params Type[] components) : this(name, false, components) { }

        internal GameObject(string name, bool prefab, Type[] components)
        {
            this.name = name;
            _prefab = prefab;
            _components.Add(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            _components[0]._gameObject = this;
            PlayerLoop.Objects.Add(this);
            foreach (var type in components.Where(t => t != typeof(RectTransform))) AddComponent(type);
        }

        public Transform transform => (Transform)_components[0];
        public bool activeInHierarchy => _activeSelf && (transform._parent == null || transform._parent.gameObject.activeInHierarchy);
        internal bool InScene => !_destroyed && !transform.root.gameObject._prefab;

        public static GameObject Find(string name) => PlayerLoop.Scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public void SetActive(bool value)
        {
            _activeSelf = value;
            RefreshTree();
        }

        internal void RefreshTree()
        {
            foreach (var behaviour in _components.OfType<MonoBehaviour>().ToArray()) behaviour.Refresh();
            foreach (var child in transform._children.ToArray()) child.gameObject.RefreshTree();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component._gameObject = this;
            _components.Add(component);
            (component as MonoBehaviour)?.Refresh();
            return component;
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
    }

    public class Component : Object
    {
        internal GameObject _gameObject;
        internal readonly CancellationTokenSource _onDestroy = new();

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;
        /// <summary>
        /// Every Component has this token here, while Unity declares destroyCancellationToken on
        /// MonoBehaviour only.
        /// </summary>
        public CancellationToken destroyCancellationToken => _onDestroy.Token;
        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => _gameObject.TryGetComponent(out component);
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set { _enabled = value; (this as MonoBehaviour)?.Refresh(); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _on, _started;

        public void StartCoroutine(IEnumerator routine) => PlayerLoop.Resume(this, routine);

        // Sends Awake on first activation and OnEnable or OnDisable as the behaviour turns on or off.
        internal void Refresh()
        {
            if (_destroyed || !_gameObject.InScene) return;
            bool active = _gameObject.activeInHierarchy;
            if (active && !_awoken)
            {
                _awoken = true;
                PlayerLoop.Send(this, "Awake");
            }
            if (_on == (active && enabled)) return;
            _on = !_on;
            PlayerLoop.Send(this, _on ? "OnEnable" : "OnDisable");
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Unity sends Awake and OnEnable to a new instance; this stub sends no messages.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T { name = typeof(T).Name };
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent => _parent;
        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => _children.Count;
        public Transform GetChild(int index) => _children[index];

        public Vector3 position
        {
            // World position ignores every parent's localScale, where Unity scales localPosition
            // by the parent's scale before rotating it.
            get => _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition;
            set => localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.World) rotation = Quaternion.AngleAxis(angle, axis) * rotation;
            else localRotation *= Quaternion.AngleAxis(angle, axis);
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            var (worldPosition, worldRotation) = (position, rotation);
            _parent?._children.Remove(this);
            _parent = parent;
            parent?._children.Add(this);
            if (worldPositionStays) (position, rotation) = (worldPosition, worldRotation);
            gameObject.RefreshTree();
        }

        /// <summary>
        /// A root object has no parent here and throws, while Unity reorders root objects within
        /// the scene.
        /// </summary>
        public void SetAsLastSibling()
        {
            _parent._children.Remove(this);
            _parent._children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// This is just localPosition's x and y, ignoring the anchors and pivot that Unity measures
        /// anchoredPosition from.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public sealed class WaitForEndOfFrame { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class HeaderAttribute(string header) : Attribute { }

    public class TooltipAttribute(string tooltip) : Attribute { }

    public class RangeAttribute(float min, float max) : Attribute { }

    public class TextAreaAttribute : Attribute { }

    /// <summary>
    /// AddComponent never reads this attribute, so the required component is not added
    /// automatically as Unity does.
    /// </summary>
    public class RequireComponent(Type requiredComponent) : Attribute { }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }
}
