// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode: nothing is pressed or touched.
using System;
using System.Collections.Generic;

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
        Return = 13,
        Escape = 27,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    }

    // Keys (by Unity's names: "a", "space", "escape"), buttons ("Fire1") and mouse buttons; a press
    // would make Get*Down true and a release Get*Up true, for the rest of that frame and all of the next one.
    public sealed class Input
    {
        private static readonly HashSet<string> s_Held = new HashSet<string>();

        private static readonly Dictionary<string, int> s_Down = new Dictionary<string, int>();

        private static readonly Dictionary<string, int> s_Up = new Dictionary<string, int>();

        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        private static Touch[] s_Touches = new Touch[0];

        public static Vector3 mousePosition { get; set; }

        public static bool multiTouchEnabled = true;

        // ---- What the game reads ----

        public static bool GetKeyDown(string name) { return Edge(s_Down, Key(name)); }
        public static bool GetKeyDown(KeyCode key) { return GetKeyDown(NameOf(key)); }
        public static bool GetKeyUp(string name) { return Edge(s_Up, Key(name)); }

        public static bool GetButton(string buttonName) { return s_Held.Contains(Button(buttonName)); }
        public static bool GetButtonDown(string buttonName) { return Edge(s_Down, Button(buttonName)); }
        public static bool GetButtonUp(string buttonName) { return Edge(s_Up, Button(buttonName)); }

        public static bool GetMouseButton(int button) { return s_Held.Contains(Mouse(button)); }

        public static float GetAxis(string axisName)
        {
            float v;
            return s_Axes.TryGetValue(axisName ?? "", out v) ? v : 0f;
        }

        public static int touchCount
        {
            get { return s_Touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Length)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return s_Touches[index];
        }

        private static bool Edge(Dictionary<string, int> edges, string id)
        {
            int frame;
            return edges.TryGetValue(id, out frame) && (Time.frameCount == frame || Time.frameCount == frame + 1);
        }

        private static string Key(string name)
        {
            return "key:" + (name ?? "").ToLowerInvariant();
        }

        private static string Button(string name)
        {
            return "button:" + name;
        }

        private static string Mouse(int button)
        {
            return "mouse:" + button;
        }

        private static string NameOf(KeyCode key)
        {
            return key.ToString().ToLowerInvariant();
        }
    }
}
