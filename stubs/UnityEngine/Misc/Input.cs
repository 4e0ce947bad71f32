// Stand-in for Unity (UnityEngine): not the real engine; just enough for the game's code to run outside Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    // Fed by the host/tests through the Set* methods; NextFrame (called by Engine.Step) takes the
    // frame's snapshot and derives the Down/Up edges from the previous frame.
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressedSince = new HashSet<KeyCode>();
        static HashSet<KeyCode> now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        static Touch[] pending = new Touch[0], current = new Touch[0];
        static Vector3 mouse;

        public static void SetTouches(params Touch[] touches) { pending = touches ?? new Touch[0]; }
        public static void SetMouse(Vector3 position, bool button0) { mouse = position; SetKey(KeyCode.Mouse0, button0); }
        public static void SetKey(KeyCode key, bool down)
        {
            if (down) { held.Add(key); pressedSince.Add(key); }
            else held.Remove(key);
        }

        public static void NextFrame()
        {
            before = now;
            now = new HashSet<KeyCode>(held);
            now.UnionWith(pressedSince);
            pressedSince.Clear();
            current = pending;
            // Touches the host does not update carry on as Stationary; ended ones go away.
            var next = new List<Touch>();
            foreach (var t in current)
            {
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
                var c = t; c.phase = TouchPhase.Stationary; c.deltaPosition = Vector2.zero;
                next.Add(c);
            }
            pending = next.ToArray();
        }

        public static int touchCount => current.Length;
        public static Touch[] touches => (Touch[])current.Clone();
        public static Touch GetTouch(int index) => current[index];
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition => mouse;
        public static DeviceOrientation deviceOrientation => DeviceOrientation.Portrait;

        public static bool GetKey(KeyCode key) => now.Contains(key);
        public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !now.Contains(key) && before.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
    }
}
