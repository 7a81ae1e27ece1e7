// Stand-in for Unity (UnityEngine): not the engine; only the members this project calls.
// Time, Input (set by the host through plain setters), Screen and an orthographic Camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Frame times, advanced by Engine.Step.</summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        E = 101,
        Q = 113,
        W = 119
    }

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

    /// <summary>Keys, mouse buttons and touches as the host sets them; GetKeyDown holds for the first frame only.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>(), _lastFrameKeys = new HashSet<KeyCode>();
        private static readonly bool[] _mouseButtons = new bool[3];
        private static Touch[] _touches = new Touch[0];

        public static int touchCount => _touches.Length;

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
                _keys.Add(key);
            else
                _keys.Remove(key);
        }

        public static void SetMouseButton(int button, bool down) => _mouseButtons[button] = down;
        public static void SetTouches(params Touch[] touches) => _touches = touches;
        public static bool GetKey(KeyCode key) => _keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => _keys.Contains(key) && !_lastFrameKeys.Contains(key);
        public static bool GetMouseButton(int button) => _mouseButtons[button];
        public static Touch GetTouch(int index) => _touches[index];

        internal static void EndFrame()
        {
            _lastFrameKeys.Clear();
            _lastFrameKeys.UnionWith(_keys);
        }

        internal static void Clear()
        {
            _keys.Clear();
            _lastFrameKeys.Clear();
            Array.Clear(_mouseButtons);
            _touches = new Touch[0];
        }
    }

    /// <summary>The screen size in pixels (default 1080 x 1920, a portrait phone).</summary>
    public static class Screen
    {
        public static int width { get; } = 1080;
        public static int height { get; } = 1920;
    }

    /// <summary>An orthographic camera looking down z; its rotation is not taken into account.</summary>
    public class Camera : Behaviour
    {
        private static Camera _main;

        /// <summary>The first enabled Camera on an active object tagged "MainCamera" (kept while it stays so).</summary>
        public static Camera main
        {
            get
            {
                if (!(_main && _main.enabled && _main.gameObject._activeInHierarchy && _main.CompareTag("MainCamera")))
                {
                    _main = Engine._objects.Where(o => o._activeInHierarchy && o.CompareTag("MainCamera"))
                        .SelectMany(o => o._components.OfType<Camera>()).FirstOrDefault(c => c.enabled);
                }

                return _main;
            }
        }

        public float orthographicSize { get; set; } = 5f;
        public float aspect => (float)Screen.width / Screen.height;

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - 0.5f) * 2f * orthographicSize * aspect, p.y + (position.y - 0.5f) * 2f * orthographicSize, p.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3((position.x - p.x) / (2f * orthographicSize * aspect) + 0.5f, (position.y - p.y) / (2f * orthographicSize) + 0.5f, position.z - p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
    }
}
