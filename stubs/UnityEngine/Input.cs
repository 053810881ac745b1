// Stand-in for Unity's Input (with Touch, TouchPhase, KeyCode, DeviceOrientation): keys, touches and tilt set by the console host, advanced each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete, UpArrow, DownArrow, RightArrow, LeftArrow,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadEnter,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt, Menu
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public class Input
    {
        public static Vector3 acceleration;
        /// <summary>
        /// These stay as set until the host changes them; Unity reads them from the device sensors.
        /// </summary>
        public static DeviceOrientation deviceOrientation = DeviceOrientation.LandscapeLeft;
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static List<KeyValuePair<KeyCode, bool>> keyQueue = new List<KeyValuePair<KeyCode, bool>>();
        static List<Touch> current = new List<Touch>(), touchQueue = new List<Touch>();
        static int fingers;

        public static Touch[] touches { get { return current.ToArray(); } }
        public static int touchCount { get { return current.Count; } }
        public static Touch GetTouch(int index) { return current[index]; }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        /// <summary>Host: queues a key going down (or up); applied by the next BeginFrame, one change per key a frame.</summary>
        public static void SetKey(KeyCode key, bool pressed) { keyQueue.Add(new KeyValuePair<KeyCode, bool>(key, pressed)); }

        /// <summary>Host: queues a tap at a screen point: Began on the next frame, Ended on the one after.</summary>
        public static void Tap(Vector2 position) { touchQueue.Add(new Touch { fingerId = fingers++, position = position, phase = TouchPhase.Began }); }

        public static void BeginFrame()
        {
            down.Clear();
            up.Clear();
            var changed = new HashSet<KeyCode>();
            keyQueue.RemoveAll(e => {
                if (!changed.Add(e.Key)) return false;
                if (e.Value && held.Add(e.Key)) down.Add(e.Key);
                if (!e.Value && held.Remove(e.Key)) up.Add(e.Key);
                return true;
            });
            // Touches here only go from Began to Ended one frame later; Unity also reports Moved
            // and Stationary phases from the device.
            current.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < current.Count; i++) { Touch t = current[i]; t.phase = TouchPhase.Ended; current[i] = t; }
            current.AddRange(touchQueue);
            touchQueue.Clear();
        }

        public static void Reset()
        {
            held.Clear(); down.Clear(); up.Clear(); keyQueue.Clear(); current.Clear(); touchQueue.Clear();
            acceleration = Vector3.zero;
            fingers = 0;
        }
    }
}
