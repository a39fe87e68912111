// Stand-in for the Unity engine, not Unity's code: keyboard and touch input. The host presses keys
// and puts touches down; each holds for the next frame only.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly List<Touch> touches = new List<Touch>();

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        /// <summary>Host side: the key goes down in the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        /// <summary>Host side: the touch is there in the next frame.</summary>
        public static void AddTouch(Touch touch)
        {
            touches.Add(touch);
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            touches.Clear();
        }
    }

    public enum KeyCode
    {
        LeftArrow,
        RightArrow,
        UpArrow,
        DownArrow,
        L,
        W
    }

    public enum TouchPhase
    {
        Began,
        Ended
    }

    public struct Touch
    {
        public TouchPhase phase;

        /// <summary>Screen position in pixels; y grows upward.</summary>
        public Vector2 position;
    }
}
