// Stand-in for the Unity engine API (not Unity itself): Input (keys the host presses), KeyCode and Cursor.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Escape,
        Mouse0,
        R,
        G,
        O,
        Alpha1,
        Alpha2,
        Space,
        Return,
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> downThisFrame = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> upThisFrame = new HashSet<KeyCode>();
        private static readonly List<(KeyCode key, bool press)> queued = new List<(KeyCode key, bool press)>();

        // Held now, or pressed during this frame.
        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key) || downThisFrame.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return downThisFrame.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return upThisFrame.Contains(key);
        }

        // Host: the key goes down at the start of the next frame.
        public static void Press(KeyCode key)
        {
            queued.Add((key, true));
        }

        // Host: the key comes up at the start of the next frame.
        public static void Release(KeyCode key)
        {
            queued.Add((key, false));
        }

        internal static void BeginFrame()
        {
            downThisFrame.Clear();
            upThisFrame.Clear();
            foreach ((KeyCode key, bool press) in queued)
            {
                if (press && held.Add(key))
                {
                    downThisFrame.Add(key);
                }
                else if (!press && held.Remove(key))
                {
                    upThisFrame.Add(key);
                }
            }
            queued.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            downThisFrame.Clear();
            upThisFrame.Clear();
            queued.Clear();
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined,
    }

    public static class Cursor
    {
        public static CursorLockMode lockState = CursorLockMode.None;
        public static bool visible = true;

        internal static void Reset()
        {
            lockState = CursorLockMode.None;
            visible = true;
        }
    }
}
