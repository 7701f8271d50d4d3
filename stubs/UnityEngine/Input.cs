// Stand-in for Unity's UnityEngine.Input: answers from keys and mouse state fed by the start (Input.SetKey).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly List<KeyValuePair<KeyCode, bool>> queued = new List<KeyValuePair<KeyCode, bool>>();
        static readonly Dictionary<string, KeyCode> keyNames = new Dictionary<string, KeyCode>();

        // ---- stand-in feeding API ----
        /// <summary>Presses or releases a key; GetKeyDown sees the change during the next frame.</summary>
        public static void SetKey(KeyCode key, bool isDown) { lock (queued) queued.Add(new KeyValuePair<KeyCode, bool>(key, isDown)); }
        /// <summary>
        /// Unity's mousePosition is read-only and comes from the pointer device; here it holds
        /// whatever was last assigned, and Reset sets it back to zero.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        internal static void BeginFrame()
        {
            down.Clear();
            lock (queued)
            {
                foreach (var p in queued)
                    if (p.Value && held.Add(p.Key)) down.Add(p.Key);
                    else if (!p.Value) held.Remove(p.Key);
                queued.Clear();
            }
        }

        internal static void Reset()
        {
            held.Clear(); down.Clear();
            lock (queued) queued.Clear();
            mousePosition = Vector3.zero;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(string name) => held.Contains(KeyFromName(name));
        public static bool GetKeyDown(string name) => down.Contains(KeyFromName(name));

        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);

        /// <summary>Unity's key names: "a", "1", "[1]", "space", "left shift", "up", "f1", "mouse 0", "joystick button 0".</summary>
        public static KeyCode KeyFromName(string name)
        {
            lock (keyNames)
                if (keyNames.Count == 0)
                    foreach (KeyCode k in Enum.GetValues(typeof(KeyCode))) keyNames[NameOf(k)] = k;
            if (name != null && keyNames.TryGetValue(name.ToLowerInvariant(), out var key)) return key;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        static string NameOf(KeyCode k)
        {
            string s = k.ToString();
            if (s.StartsWith("Alpha")) return s.Substring(5);
            // Only the ten keypad digits get bracketed names such as "[1]". The other keypad keys
            // fall through to spaced words such as "keypad plus", where Unity uses "[+]", "[.]"
            // and similar, so those Unity strings raise ArgumentException here. Likewise
            // LeftControl becomes "left control" where Unity's name is "left ctrl".
            if (s.StartsWith("Keypad") && s.Length == 7) return "[" + s.Substring(6) + "]";
            if (s.EndsWith("Arrow")) return s.Substring(0, s.Length - 5).ToLowerInvariant();
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                bool boundary = i > 0 && (char.IsUpper(c) && !char.IsUpper(s[i - 1]) || char.IsDigit(c) && !char.IsDigit(s[i - 1]) && s[0] != 'F');
                if (boundary) sb.Append(' ');
                sb.Append(char.ToLowerInvariant(c));
            }
            return sb.ToString();
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Delete = 127, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262,
        Keypad7 = 263, Keypad8 = 264, Keypad9 = 265, KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268,
        KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279,
        PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291,
        F11 = 292, F12 = 293, F13 = 294, F14 = 295, F15 = 296,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55,
        Alpha8 = 56, Alpha9 = 57,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Percent = 37, Ampersand = 38, Quote = 39,
        LeftParen = 40, RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108,
        M = 109, N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120,
        Y = 121, Z = 122,
        LeftCurlyBracket = 123, Pipe = 124, RightCurlyBracket = 125, Tilde = 126,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305,
        LeftControl = 306, RightAlt = 307, LeftAlt = 308, RightCommand = 309, RightApple = 309, LeftCommand = 310,
        LeftApple = 310, LeftWindows = 311, RightWindows = 312, AltGr = 313, Help = 315, Print = 316, SysReq = 317,
        Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329,
        JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333,
        JoystickButton4 = 334, JoystickButton5 = 335, JoystickButton6 = 336, JoystickButton7 = 337,
        JoystickButton8 = 338, JoystickButton9 = 339, JoystickButton10 = 340, JoystickButton11 = 341,
        JoystickButton12 = 342, JoystickButton13 = 343, JoystickButton14 = 344, JoystickButton15 = 345,
        JoystickButton16 = 346, JoystickButton17 = 347, JoystickButton18 = 348, JoystickButton19 = 349,
        Joystick1Button0 = 350, Joystick1Button1 = 351, Joystick1Button2 = 352, Joystick1Button3 = 353,
        Joystick1Button4 = 354, Joystick1Button5 = 355, Joystick1Button6 = 356, Joystick1Button7 = 357,
        Joystick1Button8 = 358, Joystick1Button9 = 359, Joystick1Button10 = 360, Joystick1Button11 = 361,
        Joystick1Button12 = 362, Joystick1Button13 = 363, Joystick1Button14 = 364, Joystick1Button15 = 365,
        Joystick1Button16 = 366, Joystick1Button17 = 367, Joystick1Button18 = 368, Joystick1Button19 = 369,
        Joystick2Button0 = 370, Joystick2Button1 = 371, Joystick2Button2 = 372, Joystick2Button3 = 373,
        Joystick2Button4 = 374, Joystick2Button5 = 375, Joystick2Button6 = 376, Joystick2Button7 = 377,
        Joystick2Button8 = 378, Joystick2Button9 = 379, Joystick2Button10 = 380, Joystick2Button11 = 381,
        Joystick2Button12 = 382, Joystick2Button13 = 383, Joystick2Button14 = 384, Joystick2Button15 = 385,
        Joystick2Button16 = 386, Joystick2Button17 = 387, Joystick2Button18 = 388, Joystick2Button19 = 389
    }
}
