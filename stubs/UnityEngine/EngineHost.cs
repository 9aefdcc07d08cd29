// Stand-in for the Unity player loop (headless): the host's handle on the engine (scenes, frames, input, prefabs, resources) and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // The host's handle on the engine: scenes, prefabs, frames, input, and Reset for a new start.
    public static class EngineHost
    {
        // Game time of one Frame() at timeScale 1.
        public const float FrameTime = 1f / 30f;

        // Set by Application.Quit().
        public static bool QuitRequested;

        /// <summary>
        /// Runs a headless frame loop over static registries. GameObject and component constructors
        /// register into these lists, and Refresh and RefreshTree keep each MonoBehaviour's Awake,
        /// OnEnable and OnDisable in line with its active and enabled state. Frame advances time by
        /// a fixed amount, runs Start for behaviours already enabled, then does the fixed steps
        /// with physics, then Update, coroutines and LateUpdate, then destroys what was queued and
        /// loads any pending scene. Messages are found by reflection and cached per type, name and
        /// parameter count, and an exception thrown inside one is written to the console while the
        /// loop goes on. Destroyed entries stay in the lists, flagged, until Compact removes them
        /// at the end of a load or a frame.
        /// </summary>
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider2D> s_colliders = new List<Collider2D>();
        internal static readonly List<Object> s_destroyQueue = new List<Object>();
        static readonly List<MonoBehaviour> s_pendingStart = new List<MonoBehaviour>();
        static readonly Dictionary<int, Action> s_scenes = new Dictionary<int, Action>();
        static readonly Dictionary<string, Object> s_resources = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool s_loading;
        static bool s_compact;
        internal static int s_pendingLevel = -1;

        internal static double s_time, s_fixedTime;
        static double s_fixedAccumulator;
        internal static float s_deltaTime, s_timeScale = 1f, s_fixedDeltaTime = 0.02f;
        internal static int s_frameCount;
        internal static bool s_inFixed;
        internal static int s_screenWidth = 1280, s_screenHeight = 720;

        public static void RegisterScene(int index, Action build) { s_scenes[index] = build; }

        // A GameObject registered here becomes a prefab (asset).
        public static void RegisterResource(string path, Object obj)
        {
            if (obj is GameObject go)
                MakePrefab(go);
            s_resources[path] = obj;
        }

        internal static Object LoadResource(string path) { return s_resources.TryGetValue(path, out Object o) ? o : null; }

        // Every live scene object (not prefabs), in creation order.
        public static IEnumerable<GameObject> Objects
        {
            get
            {
                foreach (GameObject go in s_objects.ToArray())
                {
                    if (!go.m_destroyed && !go.isAsset)
                        yield return go;
                }
            }
        }

        // go and everything under it become an asset: no lifecycle, not in Objects, not in physics.
        public static void MakePrefab(GameObject go)
        {
            go.m_isPrefab = true;
            RefreshTree(go);
        }

        public static void Touch(Vector2? screenPos) { Input.Feed(screenPos); }
        public static void PressKey(KeyCode key) { Input.Press(key); }

        // Destroys every scene object (OnDisable, OnDestroy), runs build in loading mode (no lifecycle
        // calls), then Awake (+OnEnable) of every component active then, in creation order.
        public static void LoadLevel(int index)
        {
            Action build;
            if (!s_scenes.TryGetValue(index, out build))
                throw new ArgumentException("Scene " + index + " is not registered.");
            s_pendingLevel = -1;
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed && go.m_transform.m_parent == null && !go.isAsset)
                    DestroyNow(go);
            }
            s_destroyQueue.Clear();
            Compact();
            s_loading = true;
            try
            {
                build();
            }
            finally
            {
                s_loading = false;
            }
            for (int i = 0; i < s_behaviours.Count; i++)
                Refresh(s_behaviours[i]);
        }

        // One frame: input, Start, fixed steps (FixedUpdate + 2D triggers), Update, coroutines,
        // LateUpdate, deferred Destroy, a pending Application.LoadLevel.
        public static void Frame()
        {
            s_frameCount++;
            // Unlike Unity, where deltaTime follows the real length of each frame, every frame
            // here advances exactly FrameTime times timeScale. At timeScale 1 and fixedDeltaTime
            // 0.02 the accumulator reads 0.0333, 0.0467 and 0.04 over three frames, so they take
            // one, two and two fixed steps, five per tenth of a second. The 1e-7 slack still
            // counts the third frame's second step if rounding leaves the accumulator a hair under
            // 0.02.
            s_deltaTime = FrameTime * s_timeScale;
            s_time += s_deltaTime;
            Input.Step();
            RunStarts();
            s_fixedAccumulator += s_deltaTime;
            while (s_fixedDeltaTime > 0f && s_fixedAccumulator >= s_fixedDeltaTime - 1e-7)
            {
                s_fixedAccumulator -= s_fixedDeltaTime;
                s_fixedTime += s_fixedDeltaTime;
                s_inFixed = true;
                try
                {
                    CallAll("FixedUpdate");
                    Physics2D.Step();
                }
                finally
                {
                    s_inFixed = false;
                }
            }
            RunStarts();
            CallAll("Update");
            Coroutine.ResumeAll();
            CallAll("LateUpdate");
            for (int i = 0; i < s_destroyQueue.Count; i++)
                DestroyNow(s_destroyQueue[i]);
            s_destroyQueue.Clear();
            Compact();
            if (s_pendingLevel >= 0)
                LoadLevel(s_pendingLevel);
        }

        // Tests: drops all objects (they compare equal to null after), scenes, resources, input, time, owned products.
        public static void Reset()
        {
            foreach (GameObject go in s_objects)
            {
                go.m_destroyed = true;
                foreach (Component c in go.m_components)
                    c.m_destroyed = true;
            }
            s_objects.Clear();
            s_behaviours.Clear();
            s_colliders.Clear();
            s_destroyQueue.Clear();
            s_pendingStart.Clear();
            s_scenes.Clear();
            s_resources.Clear();
            Coroutine.s_running.Clear();
            Physics2D.s_pairs.Clear();
            s_loading = false;
            s_pendingLevel = -1;
            QuitRequested = false;
            s_time = s_fixedTime = s_fixedAccumulator = 0;
            s_deltaTime = 0f;
            s_timeScale = 1f;
            s_fixedDeltaTime = 0.02f;
            s_frameCount = 0;
            Input.Reset();
            PlayerPrefs.Unload();
            AndroidInAppPurchaseManager.owned.Clear();
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                s_behaviours.Add(mb);
                s_pendingStart.Add(mb);
            }
            else if (c is Collider2D col)
                s_colliders.Add(col);
        }

        // Brings a behaviour's lifecycle in line with its state: Awake once when first active,
        // OnEnable / OnDisable when "enabled and active" changes, coroutines stop when inactive.
        internal static void Refresh(MonoBehaviour mb)
        {
            if (mb.m_destroyed || s_loading)
                return;
            GameObject go = mb.gameObject;
            bool active = go.activeInHierarchy && !go.isAsset;
            if (active && !mb.m_awoken)
            {
                mb.m_awoken = true;
                Call(mb, "Awake");
                if (mb.m_destroyed)
                    return;
                active = go.activeInHierarchy && !go.isAsset;
            }
            bool live = active && mb.m_awoken && mb.enabled;
            if (live && !mb.m_enableCalled)
            {
                mb.m_enableCalled = true;
                Call(mb, "OnEnable");
            }
            else if (!live && mb.m_enableCalled)
            {
                mb.m_enableCalled = false;
                Call(mb, "OnDisable");
            }
            if (!active)
                Coroutine.StopAll(mb);
        }

        internal static void RefreshTree(GameObject go)
        {
            if (s_loading)
                return;
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is MonoBehaviour mb)
                    Refresh(mb);
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
                RefreshTree(child.gameObject);
        }

        static void RunStarts()
        {
            int i = 0;
            while (i < s_pendingStart.Count)
            {
                MonoBehaviour mb = s_pendingStart[i];
                if (mb.m_destroyed)
                {
                    s_pendingStart.RemoveAt(i);
                }
                else if (mb.m_enableCalled)
                {
                    s_pendingStart.RemoveAt(i);
                    mb.m_started = true;
                    if (Call(mb, "Start") is IEnumerator routine)
                        mb.StartCoroutine(routine);
                }
                else
                {
                    i++;
                }
            }
        }

        static void CallAll(string message)
        {
            int count = s_behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour mb = s_behaviours[i];
                if (mb.m_enableCalled && mb.m_started && !mb.m_destroyed)
                    Call(mb, message);
            }
        }

        internal static object Call(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, 0);
            return m == null ? null : Invoke(mb, m, null);
        }

        // Sends a one-argument message (OnTriggerEnter2D...) to every MonoBehaviour on go.
        internal static void Send(GameObject go, string message, object arg)
        {
            object[] args = { arg };
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_destroyed)
                {
                    MethodInfo m = FindMethod(mb.GetType(), message, 1);
                    if (m != null)
                        Invoke(mb, m, args);
                }
            }
        }

        // A method of that name declared on the type or a base below MonoBehaviour, any access;
        // parameters = its parameter count, or -1 for at most one. Cached per type.
        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            MethodInfo found;
            if (s_methods.TryGetValue(key, out found))
                return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int count = m.GetParameters().Length;
                    if (m.Name == name && !m.IsGenericMethodDefinition && (parameters < 0 ? count <= 1 : count == parameters))
                    {
                        found = m;
                        break;
                    }
                }
            }
            s_methods[key] = found;
            return found;
        }

        internal static object Invoke(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.Write((target as Object)?.name + ": ");
                Report(e.InnerException ?? e);
                return null;
            }
        }

        internal static void Report(Exception e)
        {
            Console.Out.WriteLine("[Log] " + e.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine(e);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed)
                return;
            s_compact = true;
            if (obj is GameObject go)
            {
                DestroyTree(go);
                Transform t = go.m_transform;
                if (t.m_parent != null)
                    t.m_parent.m_children.Remove(t);
                t.m_parent = null;
            }
            else if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.m_gameObject.m_components.Remove(c);
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (!(c is Transform))
                    DestroyComponent(c);
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
                DestroyTree(child.gameObject);
            go.m_transform.m_destroyed = true;
            go.m_destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_destroyed)
                return;
            if (c is MonoBehaviour mb)
            {
                Coroutine.StopAll(mb);
                if (mb.m_enableCalled)
                {
                    mb.m_enableCalled = false;
                    Call(mb, "OnDisable");
                }
                if (mb.m_awoken)
                    Call(mb, "OnDestroy");
            }
            c.m_destroyed = true;
        }

        static void Compact()
        {
            if (!s_compact)
                return;
            s_compact = false;
            s_objects.RemoveAll(o => o.m_destroyed);
            s_behaviours.RemoveAll(o => o.m_destroyed);
            s_colliders.RemoveAll(o => o.m_destroyed);
        }
    }

    public static class Time
    {
        // Inside FixedUpdate and trigger messages: the fixed step's time and length, as Unity.
        public static float time { get { return (float)(EngineHost.s_inFixed ? EngineHost.s_fixedTime : EngineHost.s_time); } }
        public static float deltaTime { get { return EngineHost.s_inFixed ? EngineHost.s_fixedDeltaTime : EngineHost.s_deltaTime; } }
        public static int frameCount { get { return EngineHost.s_frameCount; } }

        public static float timeScale
        {
            get { return EngineHost.s_timeScale; }
            set { EngineHost.s_timeScale = value; }
        }

        public static float fixedDeltaTime
        {
            get { return EngineHost.s_fixedDeltaTime; }
            set { EngineHost.s_fixedDeltaTime = value; }
        }
    }
}
