// Stand-in for the Unity engine (Input; touches and keys are queued by the host and handed out one frame at a time).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only a few keys exist here, with the numbers Unity gives them.
        /// </summary>
        None = 0, Escape = 27, Space = 32,
        A = 97, D = 100, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, Q = 113, R = 114, S = 115, T = 116, U = 117, W = 119,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, RightAlt = 307,
    }

    public static class Input
    {
        static readonly List<List<Touch>> queue = new List<List<Touch>>();
        static readonly Dictionary<int, Touch> down = new Dictionary<int, Touch>();
        static Touch[] current = new Touch[0];
        static bool mouseHeld, mouseDown, mouseUp;

        /// <summary>
        /// These are fixed here: the stub always reports a touch device with no mouse, while Unity
        /// reports what the device actually has.
        /// </summary>
        public static bool touchSupported => true;
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool mousePresent => false;
        public static Touch[] touches => multiTouchEnabled ? (Touch[])current.Clone() : current.Take(1).ToArray();
        public static int touchCount => multiTouchEnabled ? current.Length : System.Math.Min(1, current.Length);
        public static Touch GetTouch(int index) => touches[index];
        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        // Keys go down or up at the start of the frame after the host presses or releases them.
        static readonly List<(KeyCode key, bool down)> keyQueue = new List<(KeyCode, bool)>();
        static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        internal static void QueueKey(KeyCode key, bool down) => keyQueue.Add((key, down));

        // A touch goes into the frame after the last one already queued for the same finger.
        internal static void Queue(int fingerId, TouchPhase phase, Vector2 pos)
        {
            int slot = queue.FindLastIndex(f => f.Any(t => t.fingerId == fingerId)) + 1;
            while (queue.Count <= slot) queue.Add(new List<Touch>());
            // The tap count is always 1 here. Unity counts quick repeated taps at one spot.
            queue[slot].Add(new Touch { fingerId = fingerId, phase = phase, position = pos, rawPosition = pos, tapCount = 1 });
        }

        internal static void NextFrame()
        {
            keysDown.Clear();
            keysUp.Clear();
            foreach (var (key, down) in keyQueue)
                if (down ? keysHeld.Add(key) : keysHeld.Remove(key)) (down ? keysDown : keysUp).Add(key);
            keyQueue.Clear();
            List<Touch> events = queue.Count > 0 ? queue[0] : new List<Touch>();
            if (queue.Count > 0) queue.RemoveAt(0);
            var list = new List<Touch>();
            foreach (Touch e in events)
            {
                Touch t = e;
                if (t.phase != TouchPhase.Began && down.TryGetValue(t.fingerId, out Touch prev)) t.deltaPosition = t.position - prev.position;
                t.deltaTime = Time.unscaledDeltaTime;
                list.Add(t);
            }
            foreach (Touch held in down.Values.Where(h => events.All(e => e.fingerId != h.fingerId)).ToList())
                list.Add(new Touch { fingerId = held.fingerId, position = held.position, rawPosition = held.position, tapCount = 1, phase = TouchPhase.Stationary, deltaTime = Time.unscaledDeltaTime });
            mouseDown = mouseUp = false;
            foreach (Touch t in list)
            {
                bool ended = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
                if (ended) down.Remove(t.fingerId); else down[t.fingerId] = t;
                if (t.fingerId != 0) continue;
                mousePosition = t.position;
                mouseDown = t.phase == TouchPhase.Began;
                mouseUp = ended;
                mouseHeld = !ended;
            }
            current = list.ToArray();
        }

        internal static void Clear()
        {
            queue.Clear();
            down.Clear();
            current = new Touch[0];
            keyQueue.Clear();
            keysHeld.Clear();
            keysDown.Clear();
            keysUp.Clear();
            mouseHeld = mouseDown = mouseUp = false;
            mousePosition = Vector3.zero;
        }
    }
}
