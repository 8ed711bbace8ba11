// Part of the engine stand-in: Input (keys, mouse, joystick buttons as set by the host) and KeyCode.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly bool[] mHeld = new bool[7], mDown = new bool[7], mUp = new bool[7];
        static readonly List<Action> pending = new List<Action>();

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Mouse buttons are tracked only in the mouse arrays, so GetKey(KeyCode.Mouse0) and the
        /// other Mouse key codes give false in this stub unless the host sends them as key edges,
        /// whereas Unity also reports mouse buttons through these key codes.
        /// </summary>
        public static bool GetKey(KeyCode key) { return Has(held, key) || Has(down, key); }
        public static bool GetKeyDown(KeyCode key) { return Has(down, key); }
        public static bool GetKeyUp(KeyCode key) { return Has(up, key); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }

        public static bool GetMouseButtonDown(int button) { return InRange(button) && mDown[button]; }
        public static bool GetMouseButtonUp(int button) { return InRange(button) && mUp[button]; }
        static bool InRange(int b) { return b >= 0 && b < mHeld.Length; }

        // JoystickButtonN is button N of any joystick; JoystickKButtonN also answers to JoystickButtonN.
        static bool Has(HashSet<KeyCode> set, KeyCode key)
        {
            if (set.Contains(key)) return true;
            int k = (int)key;
            if (k >= (int)KeyCode.JoystickButton0 && k <= (int)KeyCode.JoystickButton19)
            {
                for (int j = 1; j <= 4; j++) if (set.Contains((KeyCode)(k + 20 * j))) return true;
            }
            else if (k >= (int)KeyCode.Joystick1Button0 && k <= (int)KeyCode.Joystick1Button19)
                return set.Contains((KeyCode)(k - 20));
            return false;
        }

        static readonly Dictionary<string, KeyCode> names = new Dictionary<string, KeyCode>
        {
            { "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow }, { "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow },
            { "return", KeyCode.Return }, { "enter", KeyCode.KeypadEnter }, { "escape", KeyCode.Escape }, { "space", KeyCode.Space },
            { "tab", KeyCode.Tab }, { "backspace", KeyCode.Backspace }, { "delete", KeyCode.Delete },
            { "left shift", KeyCode.LeftShift }, { "right shift", KeyCode.RightShift },
            { "left ctrl", KeyCode.LeftControl }, { "right ctrl", KeyCode.RightControl },
            { "left alt", KeyCode.LeftAlt }, { "right alt", KeyCode.RightAlt },
        };

        /// <summary>
        /// Names other than single letters, digits, F1 to F15 and the table above throw here,
        /// whereas Unity also accepts names such as "mouse 0", "joystick button 0" or "[1]" for
        /// keypad keys.
        /// </summary>
        static KeyCode KeyFromName(string name)
        {
            string n = (name ?? "").ToLowerInvariant();
            if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z') return KeyCode.A + (n[0] - 'a');
            if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
            if (names.TryGetValue(n, out var key)) return key;
            if (n.Length >= 2 && n[0] == 'f' && int.TryParse(n.Substring(1), out int f) && f >= 1 && f <= 15) return KeyCode.F1 + (f - 1);
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        // ---- host side ----

        internal static void Enqueue(Action edge) { lock (pending) pending.Add(edge); }

        internal static void KeyEdge(KeyCode key, bool press)
        {
            if (press) { if (held.Add(key)) down.Add(key); }
            else if (held.Remove(key)) up.Add(key);
        }

        internal static void MouseEdge(int button, bool press)
        {
            if (!InRange(button)) return;
            if (press) { if (!mHeld[button]) { mHeld[button] = true; mDown[button] = true; } }
            else if (mHeld[button]) { mHeld[button] = false; mUp[button] = true; }
        }

        internal static void BeginFrame()
        {
            down.Clear(); up.Clear();
            System.Array.Clear(mDown, 0, mDown.Length);
            System.Array.Clear(mUp, 0, mUp.Length);
            Action[] edges;
            lock (pending) { edges = pending.ToArray(); pending.Clear(); }
            foreach (var e in edges) e();
        }

        internal static void Reset()
        {
            lock (pending) pending.Clear();
            held.Clear(); down.Clear(); up.Clear();
            System.Array.Clear(mHeld, 0, mHeld.Length);
            System.Array.Clear(mDown, 0, mDown.Length);
            System.Array.Clear(mUp, 0, mUp.Length);
            mousePosition = Vector3.zero;
        }
    }

    // Unity's key codes (names and values).
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263,
        Keypad8 = 264, Keypad9 = 265, KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269,
        KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        F13 = 294, F14 = 295, F15 = 296,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308, RightApple = 309, RightCommand = 309, LeftApple = 310, LeftCommand = 310,
        LeftWindows = 311, RightWindows = 312, AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6,
        JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13,
        JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19,
        Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4, Joystick1Button5, Joystick1Button6,
        Joystick1Button7, Joystick1Button8, Joystick1Button9, Joystick1Button10, Joystick1Button11, Joystick1Button12, Joystick1Button13,
        Joystick1Button14, Joystick1Button15, Joystick1Button16, Joystick1Button17, Joystick1Button18, Joystick1Button19,
    }
}
