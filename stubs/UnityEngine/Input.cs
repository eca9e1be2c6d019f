// Stands in for Unity's input, screen, platform and time: the host sets them before each frame.
namespace UnityEngine
{
    using System.Collections.Generic;

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public enum KeyCode
    {
        LeftControl,
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
        IPhonePlayer,
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        /// <summary>
        /// The host assigns this before each frame; Unity fills touches from the device.
        /// </summary>
        public static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition;
        public static bool leftButtonHeld;
        public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        internal static bool leftButtonBefore;

        public static int touchCount => touches.Length;

        public static bool GetMouseButton(int button) => button == 0 && leftButtonHeld;

        public static bool GetMouseButtonDown(int button) => GetMouseButton(button) && !leftButtonBefore;

        public static bool GetMouseButtonUp(int button) => button == 0 && !leftButtonHeld && leftButtonBefore;

        public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 800;
    }

    public static class Application
    {
        public static RuntimePlatform platform;
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>
        /// The result never reaches max, whereas Unity's float Range includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }
}
