// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode: nothing is pressed or touched.
using System;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Ended = 3,
    }

    public struct Touch
    {
        public Vector2 position { get; set; }

        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    // Nothing is pressed or touched: no key, button or mouse button is down or up, every axis rests
    // at 0 and there is no touch.
    public sealed class Input
    {
        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(string name) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyUp(string name) { return false; }

        public static bool GetButtonDown(string buttonName) { return false; }
        public static bool GetButtonUp(string buttonName) { return false; }

        public static bool GetMouseButton(int button) { return false; }

        public static float GetAxis(string axisName) { return 0f; }

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }
    }
}
