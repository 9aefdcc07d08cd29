// Stand-in for UnityEngine's Object (headless, for the host): names, fake-null after Destroy, Instantiate as a deep clone, Destroy at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's Object: a destroyed object compares equal to null, Destroy queues the
    /// object for EngineHost, and Instantiate goes through Cloner, which first copies the
    /// GameObject tree while mapping each original to its copy, then copies serialized fields with
    /// references inside the tree remapped to the copies.
    /// </summary>
    public class Object
    {
        static int s_lastId;

        [NonSerialized] internal int m_id = NextId();
        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] string m_name = "";

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        internal static int NextId() { return ++s_lastId; }

        static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }

        // A destroyed object compares equal to null, as Unity's fake null.
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
                return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other) { return other == null ? m_destroyed : other is Object o && this == o; }
        public override int GetHashCode() { return m_id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static Object Instantiate(Object original) { return Cloner.Clone(original, false, default, default); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, true, position, rotation); }

        // Happens after LateUpdate of the current frame (EngineHost.Frame).
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
                EngineHost.s_destroyQueue.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
                EngineHost.DestroyNow(obj);
        }
    }

    // Instantiate: copies a GameObject tree with its components. As Unity's serializer does, it copies
    // the fields Unity would serialize (public or [SerializeField], of serializable types; every field
    // of the engine's own components unless [NonSerialized]), remapping references to objects inside
    // the copied tree onto their copies; arrays, lists and [Serializable] classes are copied by value.
    static class Cloner
    {
        static readonly Assembly s_engine = typeof(Object).Assembly;

        public static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if ((object)original == null || original.m_destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
                CopyFields(original, copy, original.GetType(), null, 0);
                copy.m_id = Object.NextId();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CopyTree(source, null, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, pair.Value, c.GetType(), map, 0);
            }
            Transform t = clone.transform;
            t.m_localPosition = place ? position : source.transform.position;
            t.m_localRotation = place ? rotation : source.transform.rotation;
            EngineHost.RefreshTree(clone);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            map[source] = copy;
            copy.m_activeSelf = source.m_activeSelf;
            copy.layer = source.layer;
            copy.tag = source.tag;
            Transform st = source.transform, ct = copy.transform;
            map[st] = ct;
            ct.m_localPosition = st.m_localPosition;
            ct.m_localRotation = st.m_localRotation;
            ct.m_localScale = st.m_localScale;
            if (parent != null)
            {
                ct.m_parent = parent;
                parent.m_children.Add(ct);
            }
            foreach (Component c in source.m_components)
            {
                if (!(c is Transform) && !c.m_destroyed)
                    map[c] = copy.AddComponentNoLifecycle(c.GetType());
            }
            foreach (Transform child in st.m_children)
                CopyTree(child.gameObject, ct, map);
            return copy;
        }

        static void CopyFields(object source, object target, Type type, Dictionary<object, object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsCopied(f))
                        f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
                }
            }
        }

        static bool IsCopied(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral)
                return false;
            if (f.DeclaringType.Assembly == s_engine)
                return true;
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType);
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType)
                return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
            return t.IsSerializable && t != typeof(object) && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
                return value;
            if (value is Object o)
                return map != null && map.TryGetValue(o, out object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    copy.Add(CopyValue(item, map, depth));
                return copy;
            }
            if (type.IsValueType)
                return value;
            // Unity's serializer never leaves a field of a [Serializable] class null after
            // cloning; it builds a default instance. This stub copies a null value as null and
            // also gives null once nesting reaches this depth.
            if (depth >= 7)
                return null;
            object instance = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, instance, type, map, depth + 1);
            return instance;
        }
    }

    // No usage limit, as Unity's (src puts one on an enum).
    public sealed class SerializeField : Attribute { }

    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        /// <summary>
        /// The item name is dropped in this stub, unlike Unity, whose ContextMenu keeps it in
        /// menuItem and adds that entry to the Inspector's context menu.
        /// </summary>
        public ContextMenu(string itemName) { }
    }
}

namespace UnityEngine.UI
{
    // src imports this namespace and uses nothing from it.
    static class Placeholder { }
}
