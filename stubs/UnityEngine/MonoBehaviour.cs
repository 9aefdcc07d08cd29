// Stand-in for UnityEngine's MonoBehaviour and coroutines (headless, for the host): StartCoroutine / StopCoroutine, yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // Lifecycle state kept by EngineHost.
        [NonSerialized] internal bool m_awoken;
        [NonSerialized] internal bool m_enableCalled;
        [NonSerialized] internal bool m_started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }

        // By name: the method (any access) is found by reflection, with value as its one argument if it takes one.
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = EngineHost.FindMethod(GetType(), methodName, -1);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!gameObject.activeInHierarchy)
                return Coroutine.Start(this, null, methodName); // logs Unity's error, gives null
            object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
            object result = EngineHost.Invoke(this, method, args);
            return result is IEnumerator routine ? Coroutine.Start(this, routine, methodName) : null;
        }

        // Stops only the coroutines started by that name on this behaviour.
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Coroutine.s_running)
            {
                if ((object)c.m_owner == this && c.m_name == methodName)
                    c.m_done = true;
            }
        }

        public void StopAllCoroutines() { Coroutine.StopAll(this); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    // A running coroutine. It resumes after Update: null (or any other object) = next frame,
    // WaitForSeconds = scaled time, a nested IEnumerator runs at once as a sub-coroutine, a
    // Coroutine = when that one ends. It stops when its object is deactivated or destroyed.
    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> s_running = new List<Coroutine>();

        internal MonoBehaviour m_owner;
        internal string m_name;
        internal bool m_done;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        int m_yieldFrame;
        double m_waitUntil = -1;
        Coroutine m_waitFor;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_owner = owner, m_name = name };
            if (routine == null)
                return c;
            c.m_stack.Push(routine);
            s_running.Add(c);
            c.Run();
            return c;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_running)
            {
                if (c.m_owner == (object)owner)
                    c.m_done = true;
            }
        }

        // One pass after Update: resumes every coroutine whose wait is over.
        internal static void ResumeAll()
        {
            int count = s_running.Count;
            for (int i = 0; i < count; i++)
            {
                Coroutine c = s_running[i];
                if (!c.m_done && c.IsReady())
                    c.Run();
            }
            s_running.RemoveAll(c => c.m_done);
        }

        bool IsReady()
        {
            if (Time.frameCount <= m_yieldFrame)
                return false;
            if (m_waitFor != null)
                return m_waitFor.m_done;
            return m_waitUntil < 0 || EngineHost.s_time >= m_waitUntil - 1e-6;
        }

        // Coroutines waiting for this one go on in the same frame, as Unity.
        void ResumeWaiters()
        {
            foreach (Coroutine c in s_running.ToArray())
            {
                if (c.m_waitFor == this && !c.m_done && Time.frameCount > c.m_yieldFrame)
                    c.Run();
            }
        }

        void Run()
        {
            while (!m_done)
            {
                IEnumerator e = m_stack.Peek();
                bool more;
                try
                {
                    more = e.MoveNext();
                }
                catch (Exception ex)
                {
                    m_done = true;
                    EngineHost.Report(ex);
                    return;
                }
                if (m_done)
                    return;
                if (!more)
                {
                    m_stack.Pop();
                    if (m_stack.Count == 0)
                    {
                        m_done = true;
                        ResumeWaiters();
                    }
                    continue;
                }
                object current = e.Current;
                m_yieldFrame = Time.frameCount;
                m_waitUntil = -1;
                m_waitFor = null;
                if (current is IEnumerator nested)
                {
                    m_stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds wait)
                    m_waitUntil = EngineHost.s_time + wait.m_seconds;
                else if (current is Coroutine other)
                    m_waitFor = other;
                return;
            }
        }
    }
}
