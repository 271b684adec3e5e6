// Stand-in for the Unity engine's input and device classes: the host program sets the player's
// keys, first touch, named axes, acceleration and gyro; the scripts read them as from a device.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, A, D, J, K, L, S, Escape, LeftAlt,
        JoystickButton4, JoystickButton5, JoystickButton8, JoystickButton9,
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public class Gyroscope
    {
        public bool enabled;
        public Quaternion attitude = Quaternion.identity;
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope;
    }

    /// <summary>
    /// A key is down and up for one frame, and held between; a touch lasts one frame.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch? touch;

        public static Vector3 acceleration;
        public static Gyroscope gyro = new Gyroscope();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        /// <summary>
        /// An axis that was never set gives 0 here, while Unity throws ArgumentException for an
        /// axis missing from its input settings.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float value) ? value : 0; }
        public static int touchCount { get { return touch.HasValue ? 1 : 0; } }
        /// <summary>
        /// The index is ignored, and with no touch set, touch.Value throws
        /// InvalidOperationException, where Unity throws ArgumentException for an index out of
        /// range.
        /// </summary>
        public static Touch GetTouch(int index) { return touch.Value; }

        public static void PressKey(KeyCode key)
        {
            if (held.Add(key))
                down.Add(key);
        }

        public static void ReleaseKey(KeyCode key)
        {
            if (held.Remove(key))
                up.Add(key);
        }

        public static void SetTouch(TouchPhase phase, Vector2 position)
        {
            touch = new Touch { phase = phase, position = position };
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            touch = null;
        }

        internal static void Reset()
        {
            EndFrame();
            held.Clear();
            axes.Clear();
            acceleration = Vector3.zero;
            gyro = new Gyroscope();
        }
    }
}
