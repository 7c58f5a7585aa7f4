// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode: only the keys that its caller presses
// (Input.PressKey) are pressed; no button, mouse button or touch.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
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
        Escape = 27,
    }

    // A key that the caller presses (by its name: "escape", "space", "g") is down on the next frame and
    // up on the frame after, asked by name or by KeyCode. No button or mouse button is down or up, every
    // axis rests at 0 and there is no touch.
    public sealed class Input
    {
        internal static readonly Dictionary<string, int> s_pressed = new Dictionary<string, int>();

        public static Vector3 mousePosition { get; set; }

        public static void PressKey(string name)
        {
            s_pressed[name] = Engine.FrameCount + 1;
        }

        public static bool GetKeyDown(string name) { return s_pressed.TryGetValue(name, out int frame) && frame == Engine.FrameCount; }
        public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString().ToLowerInvariant()); }
        public static bool GetKeyUp(string name) { return s_pressed.TryGetValue(name, out int frame) && frame + 1 == Engine.FrameCount; }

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
