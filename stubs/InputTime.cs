// Stand-in for the engine API: input, time and screen, written for this project's scripts.
// Nothing is rendered or played; the host feeds the input.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }

        public Vector2 deltaPosition { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        Mouse0 = 323
    }

    public static class Input
    {
        private static bool buttonDown;
        private static bool buttonHeld;
        private static bool buttonUp;
        private static KeyCode keyDown;
        private static bool touching;
        private static Vector2 touchDelta;
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        // down and up last one frame; held stays until changed.
        public static void SetButton(bool down, bool held, bool up)
        {
            buttonDown = down;
            buttonHeld = held;
            buttonUp = up;
        }

        // Pressed for one frame.
        public static void SetKey(KeyCode key)
        {
            keyDown = key;
        }

        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        // One frame of touch 0 moving by delta.
        public static void SetTouch(Vector2 delta)
        {
            touching = true;
            touchDelta = delta;
        }

        /// <summary>
        /// Only button 0 reads as pressed in this stub; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && buttonHeld;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && buttonDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && buttonUp;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return key != KeyCode.None && key == keyDown;
        }

        public static float GetAxisRaw(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        public static int touchCount
        {
            get { return touching ? 1 : 0; }
        }

        /// <summary>
        /// The index is ignored and the phase is always Moved in this stub; Unity returns the touch
        /// at that index with its real phase.
        /// </summary>
        public static Touch GetTouch(int index)
        {
            Touch touch = new Touch();
            touch.phase = TouchPhase.Moved;
            touch.deltaPosition = touchDelta;
            return touch;
        }

        internal static void EndFrame()
        {
            buttonDown = false;
            buttonUp = false;
            keyDown = KeyCode.None;
            touching = false;
        }

        internal static void Clear()
        {
            EndFrame();
            buttonHeld = false;
            axes.Clear();
            mousePosition = new Vector3();
        }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;

        // The fixed step of one frame, scaled.
        public static float deltaTime
        {
            // Unity measures the real time since the last frame instead.
            get { return (1f / 60f) * timeScale; }
        }
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public static class Screen
    {
        public static int width
        {
            // Fixed at 1280 by 720 here; Unity reports the real screen size.
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }

        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.AutoRotation;
    }
}
