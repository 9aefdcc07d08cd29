// Stand-in for UnityEngine's GameObject, Component and Behaviour (headless, for the host): components, activation with OnEnable/OnDisable, tags and layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each GameObject's components in a list whose first entry is its Transform, which is
    /// created without lifecycle calls. AddComponent then lets EngineHost.Refresh run Awake and
    /// OnEnable, while SetActive and Behaviour.enabled call RefreshTree or Refresh only when the
    /// effective state actually flips. Lookups walk the list in order and skip destroyed
    /// components, and activeInHierarchy and isAsset walk up the parent chain on every read.
    /// </summary>
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_components = new List<Component>();
        [NonSerialized] internal readonly Transform m_transform;
        [NonSerialized] internal bool m_activeSelf = true;
        [NonSerialized] internal bool m_isPrefab;

        public GameObject(string name)
        {
            this.name = name;
            m_transform = (Transform)AddComponentNoLifecycle(typeof(Transform));
            EngineHost.s_objects.Add(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when a tag that is not
        /// defined in the project is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                {
                    if (!t.m_gameObject.m_activeSelf)
                        return false;
                }
                return true;
            }
        }

        // A prefab (EngineHost.MakePrefab) and everything under it is an asset: no lifecycle, not in Objects.
        internal bool isAsset
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                {
                    if (t.m_gameObject.m_isPrefab)
                        return true;
                }
                return false;
            }
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
                return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            if (was != activeInHierarchy)
                EngineHost.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        // Awake and OnEnable run at once on an active object (after the scene build in loading mode).
        public Component AddComponent(Type type)
        {
            Component c = AddComponentNoLifecycle(type);
            if (c is TextMesh && GetComponent<MeshRenderer>() == null)
                AddComponentNoLifecycle(typeof(MeshRenderer));
            if (c is MonoBehaviour mb)
                EngineHost.Refresh(mb);
            return c;
        }

        internal Component AddComponentNoLifecycle(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            EngineHost.Register(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T t && !c.m_destroyed)
                    return t;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c) && !c.m_destroyed)
                    return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(m_transform, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> found)
        {
            GameObject go = t.m_gameObject;
            if (!includeInactive && !go.activeInHierarchy)
                return;
            foreach (Component c in go.m_components)
            {
                if (c is T item && !c.m_destroyed)
                    found.Add(item);
            }
            foreach (Transform child in t.m_children)
                Collect(child, includeInactive, found);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.m_transform; } }

        public override string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        public bool CompareTag(string tag) { return m_gameObject.tag == tag; }
        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;

        // Toggling a MonoBehaviour on an active object calls OnEnable / OnDisable.
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                    return;
                m_enabled = value;
                if (this is MonoBehaviour mb)
                    EngineHost.Refresh(mb);
            }
        }
    }
}
