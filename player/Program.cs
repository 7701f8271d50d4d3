using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    /// <summary>
    /// The start: plays the part of Unity's player. It registers the scenes the game loads by name,
    /// opens the first one (one object holding InitGame) and runs frames until the game quits.
    /// Keys come from a file of timed presses (--keys FILE) or, at a terminal, from the keyboard.
    /// --debug runs it as a development build: the debug tools are on.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string keysFile = null;
            int maxFrames = int.MaxValue;
            bool debug = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--keys" && i + 1 < args.Length) keysFile = args[++i];
                else if (args[i] == "--frames" && i + 1 < args.Length) maxFrames = int.Parse(args[++i]);
                else if (args[i] == "--debug") debug = true;
                else { Console.Error.WriteLine("usage: Player.exe [--keys FILE] [--frames N] [--debug]"); return 2; }
            }
            KeyScript script = keysFile != null ? KeyScript.Load(File.ReadAllLines(keysFile)) : null;
            bool interactive = script == null && !Console.IsInputRedirected;
            Boot(debug);
            for (int frame = 0; frame < maxFrames && !Engine.QuitRequested; frame++)
            {
                if (script != null)
                {
                    if (script.Done(frame)) break;
                    script.Apply(frame);
                }
                else if (interactive) ConsoleKeys.Poll();
                Engine.Step();
                if (interactive) Thread.Sleep((int)(Engine.frameDeltaTime * 1000));
            }
            return 0;
        }

        /// <summary>Registers every scene and opens the first, as the player does on launch; debug
        /// switches the debug tools on (MainScr.sys_debug and debugMode) as a development build's scene has them.</summary>
        public static void Boot(bool debug = false)
        {
            MainScr.sys_debug = debug ? 1 : 0;
            MainScr.debugMode = debug;
            Scenes.RegisterAll();
            Engine.Begin(Scenes.First);
        }
    }

    /// <summary>
    /// A file of timed presses, a line each: `FRAME KEY [FRAMES]` holds the KeyCode KEY from FRAME
    /// for FRAMES frames (1 if left out); `FRAME quit` ends the run. `#` starts a comment.
    /// </summary>
    public class KeyScript
    {
        readonly List<(int from, int to, KeyCode key)> presses = new List<(int, int, KeyCode)>();
        int quitFrame = int.MaxValue;

        public static KeyScript Load(IEnumerable<string> lines)
        {
            var s = new KeyScript();
            foreach (string raw in lines)
            {
                string line = raw.Split('#')[0].Trim();
                if (line.Length == 0) continue;
                string[] p = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                int at = int.Parse(p[0]);
                if (p[1] == "quit") { s.quitFrame = at; continue; }
                int hold = p.Length > 2 ? int.Parse(p[2]) : 1;
                s.presses.Add((at, at + hold, (KeyCode)Enum.Parse(typeof(KeyCode), p[1], true)));
            }
            return s;
        }

        public bool Done(int frame) { return frame >= quitFrame; }

        public void Apply(int frame)
        {
            foreach (var p in presses)
            {
                if (frame == p.from) Input.SetKey(p.key, true);
                if (frame == p.to) Input.SetKey(p.key, false);
            }
        }
    }

    /// <summary>Keys typed at the terminal: each one is held for a few frames.</summary>
    static class ConsoleKeys
    {
        static readonly Dictionary<KeyCode, int> held = new Dictionary<KeyCode, int>();

        public static void Poll()
        {
            while (Console.KeyAvailable)
            {
                ConsoleKeyInfo k = Console.ReadKey(true);
                KeyCode code = Map(k);
                if (code == KeyCode.None) continue;
                Input.SetKey(code, true);
                held[code] = 8;
            }
            foreach (KeyCode code in new List<KeyCode>(held.Keys))
            {
                if (--held[code] > 0) continue;
                Input.SetKey(code, false);
                held.Remove(code);
            }
        }

        static KeyCode Map(ConsoleKeyInfo k)
        {
            switch (k.Key)
            {
                case ConsoleKey.UpArrow: return KeyCode.UpArrow;
                case ConsoleKey.DownArrow: return KeyCode.DownArrow;
                case ConsoleKey.LeftArrow: return KeyCode.LeftArrow;
                case ConsoleKey.RightArrow: return KeyCode.RightArrow;
                case ConsoleKey.Enter: return KeyCode.Return;
                case ConsoleKey.Escape: return KeyCode.Escape;
                case ConsoleKey.Spacebar: return KeyCode.Space;
                case ConsoleKey.Backspace: return KeyCode.Backspace;
                case ConsoleKey.Tab: return KeyCode.Tab;
            }
            char c = char.ToUpperInvariant(k.KeyChar);
            if (c >= 'A' && c <= 'Z') return (KeyCode)Enum.Parse(typeof(KeyCode), c.ToString());
            if (c >= '0' && c <= '9') return KeyCode.Alpha0 + (c - '0');
            return KeyCode.None;
        }
    }
}
