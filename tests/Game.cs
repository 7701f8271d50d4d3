using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs the game as the start does: boots the first scene and plays frames, with keys pressed
    /// through Unity's Input. The engine is one per process, so tests run one at a time.
    /// </summary>
    public static class Game
    {
        public static readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Diagnostics.Process.GetCurrentProcess().Id);
        public static readonly List<string> Log = new List<string>();

        static Game()
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataDir);
            Debug.logged += (type, text) => Log.Add(type + ": " + text);
        }

        /// <summary>Starts the game from its first scene and runs until the title screen is up.
        /// Files under the data folder are removed first unless keepFiles.</summary>
        public static void Boot(bool keepFiles = false)
        {
            Engine.Reset();
            if (!keepFiles && Directory.Exists(DataDir)) Directory.Delete(DataDir, true);
            Directory.CreateDirectory(DataDir);
            Log.Clear();
            global::Player.Program.Boot();
            Engine.Run(30);
        }

        /// <summary>Holds key for hold frames, then lets go and runs after frames.</summary>
        public static void Press(KeyCode key, int hold = 2, int after = 10)
        {
            Input.SetKey(key, true);
            Engine.Run(hold);
            Input.SetKey(key, false);
            Engine.Run(after);
        }

        /// <summary>Runs frames until done() or the limit; true when done.</summary>
        public static bool RunUntil(Func<bool> done, int limit = 1200)
        {
            for (int i = 0; i < limit; i++)
            {
                if (done()) return true;
                Engine.Step();
            }
            return done();
        }

        /// <summary>From the title: New Game on the first slot (or down that many), Confirm on the
        /// brightness prompt once it takes keys, until the first area is loaded; its intro starts there.</summary>
        public static void StartNewGame(int slotDowns = 0)
        {
            Boot();
            Press(KeyCode.A);
            for (int i = 0; i < slotDowns; i++) Press(KeyCode.DownArrow);
            Press(KeyCode.A, 2, 60);
            Press(KeyCode.A);
            Assert.True(RunUntil(() => DebugMapSelector.loaded && !DebugMapSelector.loading), "the first area never finished loading");
        }

        /// <summary>Skips the intro (Pause twice, once it allows skipping) and runs until play is handed back.</summary>
        public static void SkipIntro()
        {
            FranIntroCutsceneB intro = UnityEngine.Object.FindObjectOfType<FranIntroCutsceneB>();
            Assert.True(RunUntil(() => intro.allowSkip, 900), "the intro never allowed skipping");
            Press(KeyCode.Escape);
            Press(KeyCode.Escape);
            Assert.True(RunUntil(() => intro == null && MainScr.sys_cutscene == 0, 600), "the intro never handed play back");
        }

        /// <summary>New game with the intro skipped, in the first area.</summary>
        public static void NewGame()
        {
            StartNewGame();
            SkipIntro();
            Engine.Run(30);
        }

        public static Platformer3D Player { get { return MainScr.PlayerObj.GetComponent<Platformer3D>(); } }

        /// <summary>Log lines of exceptions thrown by the game's scripts since the boot.</summary>
        public static IEnumerable<string> Exceptions() { return Log.FindAll(l => l.StartsWith("Exception")); }
    }
}
