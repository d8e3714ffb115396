// Stand-in for the Unity engine's GameObject: components, activation with Unity's messages, layer, Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates GameObject by keeping its components in one list, with the Transform in the first
    /// slot the constructor fills, and by telling Engine about activation only when the object's
    /// live state flips, so a prefab root and its children get no messages.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool _activeSelf = true;
        internal bool keptOnLoad;
        /// <summary>Set on the root of a prefab: outside the scene, gets no messages.</summary>
        internal bool isPrefab;

        /// <summary>
        /// Any int is stored here, unlike Unity, whose layer property rejects values outside 0 to
        /// 31 with an error.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string can be assigned, unlike Unity, which throws when the tag is not defined in
        /// the project's tag list.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name) : this(name, new Type[0], false) { }
        public GameObject(string name, params Type[] componentTypes) : this(name, componentTypes, false) { }

        internal GameObject(string name, Type[] componentTypes, bool silent)
        {
            this.name = name;
            var t = componentTypes.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(t);
            Engine.Register(this);
            foreach (var type in componentTypes)
            {
                if (type == typeof(RectTransform)) continue;
                if (silent) AddComponentSilently(type); else AddComponent(type);
            }
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (var t = transform; t != null; t = t.parent)
                {
                    if (!t.gameObject._activeSelf) return false;
                }
                return true;
            }
        }

        /// <summary>True when in the scene (not a prefab) and active in the hierarchy.</summary>
        internal bool live { get { return activeInHierarchy && !transform.root.gameObject.isPrefab; } }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = live;
            _activeSelf = value;
            bool now = live;
            if (!was && now) Engine.Activate(this);
            else if (was && !now) Engine.Deactivate(this);
        }

        internal void SetActiveSilently(bool value) { _activeSelf = value; }

        void Attach(Component c)
        {
            c.gameObjectField = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = AddComponentSilently(type);
            Engine.ComponentAdded(c);
            return c;
        }

        internal Component AddComponentSilently(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type0 == typeof(RectTransform)) EnsureRectTransform();
                else if (GetComponent(req.m_Type0) == null) AddComponentSilently(req.m_Type0);
            }
            if (type == typeof(RectTransform))
            {
                EnsureRectTransform();
                return transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            return c;
        }

        void EnsureRectTransform()
        {
            if (transform is RectTransform) return;
            var old = transform;
            var rt = new RectTransform();
            rt.gameObjectField = this;
            old.CopyTo(rt);
            rt.ReplaceInHierarchy(old);
            components[0] = rt;
        }

        internal void RemoveComponent(Component c) { components.Remove(c); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go.components.OfType<T>());
            foreach (var child in go.transform.children) Collect(child.gameObject, includeInactive, found);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public bool CompareTag(string value) { return tag == value; }

        /// <summary>Finds an active object by name.</summary>
        public static GameObject Find(string name)
        {
            return Engine.SceneObjects().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectField;

        public GameObject gameObject { get { return gameObjectField; } }
        public Transform transform { get { return gameObjectField.transform; } }

        public override string name
        {
            get { return gameObjectField != null ? gameObjectField.name : base.name; }
            set { if (gameObjectField != null) gameObjectField.name = value; else base.name = value; }
        }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
        public bool CompareTag(string value) { return gameObject.CompareTag(value); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                Engine.EnabledChanged(this);
            }
        }

        internal bool enabledSilently { set { _enabled = value; } }

        public bool isActiveAndEnabled { get { return _enabled && gameObjectField != null && gameObjectField.live; } }
    }
}
