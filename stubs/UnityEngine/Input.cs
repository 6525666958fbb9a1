// Stand-in for Unity's Input, KeyCode and Time: keys are what the host pressed, time is the stepped frames'.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Numbered from zero here; Unity's KeyCode values follow character codes, Space being 32.
    /// </summary>
    public enum KeyCode
    {
        None,
        Backspace, Tab, Return, Escape, Space, Delete,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, LeftControl,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> pressing = new HashSet<KeyCode>(), releasing = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        /// <summary>
        /// Applies the host's presses and releases at the start of a frame.
        /// </summary>
        internal static void NextFrame()
        {
            down.Clear();
            up.Clear();
            foreach (var key in pressing)
                if (held.Add(key))
                    down.Add(key);
            foreach (var key in releasing)
                if (held.Remove(key))
                    up.Add(key);
            pressing.Clear();
            releasing.Clear();
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime => UnityHost.FrameTime;

        /// <summary>
        /// Equal to deltaTime here; Unity's smoothDeltaTime is a smoothed average of frame times.
        /// </summary>
        public static float smoothDeltaTime => UnityHost.FrameTime;

        public static int frameCount { get; internal set; }
    }
}
