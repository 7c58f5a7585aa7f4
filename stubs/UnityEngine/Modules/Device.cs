// Stand-in for UnityEngine's device and debug-drawing bits (SystemInfo, Handheld, NetworkReachability, GUI, GUILayout, Gizmos, RectOffset): plain fixed values, nothing shown.
using System;

namespace UnityEngine
{
    public enum DeviceType
    {
        Handheld = 1,
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2,
    }

    // A phone that is always the same one.
    public sealed class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "5f2d0c7a9b3e4f61a8c2d7e90b1f3a46"; } }
        public static string deviceModel { get { return "Stand-in Phone"; } }
        public static string deviceName { get { return "stand-in"; } }
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static int graphicsDeviceID { get { return 0; } }
        public static string graphicsDeviceName { get { return "Stand-in GPU"; } }
        public static string graphicsDeviceVendor { get { return "Stand-in"; } }
        public static int graphicsDeviceVendorID { get { return 0; } }
        public static string graphicsDeviceVersion { get { return "OpenGL ES 3.0"; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static int systemMemorySize { get { return 4096; } }
    }

    public enum FullScreenMovieControlMode
    {
        CancelOnInput = 2,
        Hidden = 3,
    }

    // A movie "plays" at once and is over when the call returns.
    public sealed class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            return true;
        }
    }

    public class GUI
    {
        public static Color color = Color.white;
    }

    public sealed class GUILayoutOption
    {
    }

    public class GUILayout
    {
        /// <summary>
        /// Draws nothing; Unity's GUILayout.Label lays out and draws a label during OnGUI.
        /// </summary>
        public static void Label(string text, params GUILayoutOption[] options)
        {
        }
    }

    public sealed class Gizmos
    {
        public static Color color = Color.white;

        /// <summary>
        /// Draws nothing; Unity shows gizmo lines in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    [Serializable]
    public sealed class RectOffset
    {
        public int left;

        public RectOffset()
        {
        }
    }
}

// src only has `using` lines for these two namespaces.
namespace UnityEngine.SceneManagement
{
    internal static class SceneManagementNamespaceMarker
    {
    }
}

namespace UnityEngine.Rendering
{
    internal static class RenderingNamespaceMarker
    {
    }
}
