// Stand-in for the Unity engine: Input. Keys and touches are what the host or a test presses through
// EngineHost; nothing is pressed by itself.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _up = new HashSet<KeyCode>();
        internal static readonly List<Touch> _touches = new List<Touch>();
        private static int _pressFrame = -1;

        public static Vector3 mousePosition { get; internal set; }

        public static int touchCount
        {
            get { return _touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return _touches[index];
        }

        // Down and up states last for the frame in which they were pressed.
        private static void Sync()
        {
            if (_pressFrame != Time.frameCount && _pressFrame != Time.frameCount - 1)
            {
                _down.Clear();
                _up.Clear();
            }
        }

        // Keys pressed or released between the same two frames all count for the next one.
        internal static void Press(KeyCode key, bool down)
        {
            if (_pressFrame != Time.frameCount)
            {
                _down.Clear();
                _up.Clear();
            }
            _pressFrame = Time.frameCount;
            if (down)
            {
                _held.Add(key);
                _down.Add(key);
            }
            else
            {
                _held.Remove(key);
                _up.Add(key);
            }
        }

        internal static void Reset()
        {
            _held.Clear();
            _down.Clear();
            _up.Clear();
            _touches.Clear();
        }

        public static bool GetKey(KeyCode key)
        {
            return _held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            Sync();
            return _down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            Sync();
            return _up.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return _held.Contains(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }
    }
}
