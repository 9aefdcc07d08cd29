// Stand-in for UnityEngine's Input (headless, for the host): one finger fed by EngineHost.Touch, mirrored as mouse button 0, and keys from EngineHost.PressKey.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Home = 278,
    }

    public static class Input
    {
        // Finger states the host asked for; each Frame takes the next one, so a down and an up given
        // between two frames still make one Began frame and one Ended frame.
        static readonly Queue<Vector2?> s_requests = new Queue<Vector2?>();
        static Vector2? s_finger;
        static bool s_wasDown;
        static Touch s_touch;
        static int s_touchCount;
        static Vector2 s_position;
        static bool s_mouseDown, s_mouseHeld, s_mouseUp;
        static HashSet<KeyCode> s_pendingKeys = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_keys = new HashSet<KeyCode>();

        internal static void Feed(Vector2? screenPos) { s_requests.Enqueue(screenPos); }
        internal static void Press(KeyCode key) { s_pendingKeys.Add(key); }

        // Start of a frame: the touch phase from the previous state, mouse button 0 alike, keys down this frame.
        internal static void Step()
        {
            if (s_requests.Count > 0)
                s_finger = s_requests.Dequeue();
            bool down = s_finger.HasValue;
            Vector2 previous = s_position;
            if (down)
                s_position = s_finger.Value;
            Vector2 delta = down && s_wasDown ? s_position - previous : Vector2.zero;
            TouchPhase phase = !down ? TouchPhase.Ended : !s_wasDown ? TouchPhase.Began : delta != Vector2.zero ? TouchPhase.Moved : TouchPhase.Stationary;
            s_touchCount = down || s_wasDown ? 1 : 0;
            s_touch = new Touch { position = s_position, deltaPosition = delta, phase = phase };
            s_mouseDown = down && !s_wasDown;
            s_mouseHeld = down;
            s_mouseUp = !down && s_wasDown;
            s_wasDown = down;
            s_keys = s_pendingKeys;
            s_pendingKeys = new HashSet<KeyCode>();
        }

        internal static void Reset()
        {
            s_requests.Clear();
            s_finger = null;
            s_wasDown = false;
            s_touch = default(Touch);
            s_touchCount = 0;
            s_position = Vector2.zero;
            s_mouseDown = s_mouseHeld = s_mouseUp = false;
            s_pendingKeys.Clear();
            s_keys = new HashSet<KeyCode>();
        }

        public static int touchCount { get { return s_touchCount; } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_touchCount)
                throw new ArgumentException("Index out of bounds.");
            return s_touch;
        }

        public static Vector3 mousePosition { get { return s_position; } }
        public static bool GetMouseButton(int button) { return button == 0 && s_mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_mouseUp; }

        // A pressed key is down (and held) for exactly one frame.
        public static bool GetKey(KeyCode key) { return s_keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_keys.Contains(key); }
    }
}
