// Stand-in for the Unity engine (UnityEngine): Input, whose state is handed in by the host between frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Space = 32
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static Vector3 mouse;
        private static bool mousePressed;
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static Touch? touch;

        public static Vector3 mousePosition => mouse;

        /// <summary>
        /// Reports at most one touch because this stub holds a single touch slot; Unity counts
        /// every finger on the screen.
        /// </summary>
        public static int touchCount => touch.HasValue ? 1 : 0;

        public static Touch GetTouch(int index)
        {
            if (!touch.HasValue || index != 0)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            Touch t = touch.Value;
            t.deltaTime = Time.unscaledDeltaTime;
            return t;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        // Host side.
        public static void SetMousePosition(Vector3 position)
        {
            mouse = position;
        }

        public static void PressMouse()
        {
            mousePressed = true;
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static void SetTouch(Vector2 position, TouchPhase phase)
        {
            touch = new Touch { position = position, phase = phase };
        }

        public static void ClearTouches()
        {
            touch = null;
        }

        internal static bool mousePressedThisFrame => mousePressed;

        internal static void EndFrame()
        {
            keysDown.Clear();
            mousePressed = false;
        }

        internal static void ResetState()
        {
            EndFrame();
            mouse = Vector3.zero;
            touch = null;
        }
    }
}
