/*
 * Plays the game through simulated keys and gamepad states, then checks how the player, the pause
 * and title menus, and the saved inputs.conf and settings.conf respond. Menus are driven only by
 * key presses, so tests count rows with Down(n) and rely on the row orders noted beside the calls.
 * OpenOptions holds the path from play to a given options row. The tests share static game state
 * (MainScr, Controller bindings, the data files), so those that pause, use the menus or change
 * settings end in a finally calling Fresh. Saving is checked in places by resetting a value in
 * memory and booting with keepFiles, so only the file can bring it back.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Moving the player with the keys, rebinding them; the pause menu and its menus, settings.</summary>
    public class ControlAndMenuTests
    {
        /// <summary>
        /// Evaluated on every use rather than cached, so it finds the PauseScreen of whichever game
        /// the latest Boot created.
        /// </summary>
        static PauseScreen Pause { get { return UnityEngine.Object.FindObjectOfType<PauseScreen>(); } }
        /// <summary>
        /// Read to check what Apply saved, and written directly to feed a keepFiles boot with bad
        /// content.
        /// </summary>
        static string InputsFile { get { return Path.Combine(Game.DataDir, "inputs.conf"); } }
        static string SettingsFile { get { return Path.Combine(Game.DataDir, "settings.conf"); } }

        /// <summary>Presses each key in turn as a menu needs them (hold 2, then 10 frames).</summary>
        static void Keys(params KeyCode[] keys) { foreach (KeyCode k in keys) Game.Press(k); }

        /// <summary>
        /// Exceptions() is read twice, once to decide and once for the message, so a failure lists
        /// every exception one per line.
        /// </summary>
        static void NoExceptions() { Assert.False(Game.Exceptions().Any(), string.Join("\n", Game.Exceptions())); }

        /// <summary>Back to what a new process starts from: not paused, default bindings and settings (no files).</summary>
        static void Fresh()
        {
            // The pause flag and the rumble are static and outlive a boot. Without clearing them
            // first, a test that ended while paused would leave the next one paused with the
            // rumble stopped.
            MainScr.sys_paused = 0;
            Controller.resumeRumble();
            Game.Boot();
        }

        /// <summary>
        /// Down(0) is an empty array, so Keys presses nothing; OpenOptions(0) relies on this to
        /// stay on the first options row.
        /// </summary>
        static KeyCode[] Down(int n) { return Enumerable.Repeat(KeyCode.DownArrow, n).ToArray(); }

        /// <summary>
        /// Boots as a new process would, keeping whatever files a test wrote. It then presses A
        /// twice from the title to start playing, waits for the map loader to finish, and runs 30
        /// more frames before the caller acts.
        /// </summary>
        static void NewGameKeepingFiles()
        {
            Game.Boot(keepFiles: true);
            Keys(KeyCode.A, KeyCode.A);
            // The assert fails the test if the loader has not finished within RunUntil's limit,
            // rather than carrying on with a half-loaded map.
            Assert.True(Game.RunUntil(() => DebugMapSelector.loaded && !DebugMapSelector.loading));
            Engine.Run(30);
        }

        /// <summary>Pause, Options, then the row of the options menu (0 settings, 1 pad keys, 2 keyboard keys, 3 title).</summary>
        static void OpenOptions(int row)
        {
            // Escape pauses with the cursor on the pause menu's first row. Its rows are 0
            // inventory, 1 key items, 2 records and 3 options, so three Downs reach Options. For
            // example, OpenOptions(2) then goes two Downs from Settings to the keyboard keys and
            // confirms.
            Keys(KeyCode.Escape);
            Keys(Down(3));
            Keys(KeyCode.A);
            Keys(Down(row));
            Keys(KeyCode.A);
        }

        // ---- control the player ----

        [Fact]
        public void TimedPressesWalkJumpAndLand()
        {
            Game.NewGame();
            Platformer3D p = Game.Player;
            CharacterController cc = p.GetComponent<CharacterController>();
            var script = global::Player.KeyScript.Load(new[] { "0 RightArrow 60", "70 A 30", "140 quit" });
            float x0 = p.transform.position.x, top = 0f;
            for (int f = 0; !script.Done(f); f++)
            {
                // Apply runs before Step so that whatever the script sets for frame f is in effect
                // during that frame; the loop ends once Done reports the script finished.
                script.Apply(f);
                Engine.Step();
                // top keeps the highest point seen, because the player is back on the floor by the
                // end and the final position says nothing about the jump.
                top = Mathf.Max(top, p.transform.position.y);
            }
            Assert.True(p.transform.position.x - x0 > 3f, "walked " + (p.transform.position.x - x0));
            // A full jump rises jumpForce² / 2g = 12.5² / 60 ≈ 2.6 above the floor.
            Assert.InRange(top, 2.4f, 2.7f);
            // Landing is checked two ways: the controller reports ground contact, and y is back at
            // the floor's 0 to two decimals.
            Assert.True(cc.isGrounded);
            Assert.Equal(0f, p.transform.position.y, 2);
            NoExceptions();
        }

        [Fact]
        public void DodgeRollsWhileWalkingAndParriesStanding()
        {
            Game.NewGame();
            Platformer3D p = Game.Player;
            // RightArrow is held for 20 frames first, so the dodge is taken while walking; that
            // makes it a roll rather than the parry.
            Input.SetKey(KeyCode.RightArrow, true);
            Engine.Run(20);
            float x0 = p.transform.position.x;
            // Q is held for two frames with no wait after it, and RightArrow is released only
            // then, so the direction is still held when the dodge starts. Four frames later the
            // invulnerability is still counting down.
            Game.Press(KeyCode.Q, 2, 0);
            Input.SetKey(KeyCode.RightArrow, false);
            Engine.Run(4);
            Assert.True(p.dodge > 0f && p.dodge < p.dodgeIframes, "invulnerable for dodgeIframes ticks, counting down: " + p.dodge);
            Assert.True(p.GetComponent<Animator>().GetBool("Rolling"));
            Assert.False(p.attacking);
            // Sixty frames outlast the count, so dodge is 0 again and the roll has carried the
            // player right of where it began.
            Engine.Run(60);
            Assert.True(p.transform.position.x > x0, "rolled on to the right");
            Assert.Equal(0f, p.dodge);
            Game.Press(KeyCode.Q, 2, 4);
            Assert.True(p.attacking, "a dodge with no direction held is the parry");
            Assert.Equal(0f, p.dodge);
            NoExceptions();
        }

        [Fact]
        public void AttackKeySwingsAndUseItemKeyCastsTheEquippedItem()
        {
            Game.NewGame();
            Platformer3D p = Game.Player;
            // S is the default attack key. Four frames after the press the swing is on, and 60
            // more frames end it and give canAct back.
            Game.Press(KeyCode.S, 2, 4);
            Assert.True(p.attacking);
            Engine.Run(60);
            Assert.False(p.attacking);
            Assert.True(p.canAct);
            // The bellflower plays the cast animation (its effect comes from the animation's event).
            Game.Press(KeyCode.D, 2, 4);
            // canAct is false while the cast plays and true again 60 frames later.
            Assert.True(p.GetComponent<Animator>().GetBool("QuickSpell"));
            Assert.False(p.canAct);
            Engine.Run(60);
            Assert.True(p.canAct);
            NoExceptions();
        }

        /// <summary>From the ladder's foot (x 26, past the slug), holds Up until the player has climbed
        /// off its top and stands on the ledge it leads to.</summary>
        internal static void ClimbOntoTheLedge()
        {
            Platformer3D p = Game.Player;
            p.Teleport(new Vector3(25.5f, 0f));
            Engine.Run(10);
            Input.SetKey(KeyCode.UpArrow, true);
            // Up stays held until the player is off the ladder, grounded and above 4.9, all at
            // once (the ledge is at 5). After 300 frames it gives up, and the message gives the
            // position.
            Assert.True(Game.RunUntil(() => !p.climbing && p.Grounded && p.transform.position.y > 4.9f, 300), "not on the ledge: " + p.transform.position);
            Input.SetKey(KeyCode.UpArrow, false);
        }

        [Fact]
        public void UpClimbsTheLadderOntoItsLedgeAndJumpLetsGo()
        {
            Game.NewGame();
            Platformer3D p = Game.Player;
            p.Teleport(new Vector3(25.5f, 0f));   // past the slug, at the ladder's foot (x 26)
            Engine.Run(10);
            Input.SetKey(KeyCode.UpArrow, true);
            // Sixty frames of Up climb more than a unit. Releasing and waiting five frames checks
            // that the player is still on the ladder with no input.
            Engine.Run(60);
            Input.SetKey(KeyCode.UpArrow, false);
            Engine.Run(5);
            Assert.True(p.climbing);
            float y = p.transform.position.y;
            Assert.True(y > 1f, "climbed to " + y);
            // The player started at 25.5 and is now at 26, so climbing put them on the ladder's
            // line.
            Assert.Equal(26f, p.transform.position.x, 2);
            Engine.Run(30);
            // After 30 more frames y is unchanged to three decimals: on the ladder with no key
            // held, the player neither slides nor falls.
            Assert.Equal(y, p.transform.position.y, 3);
            // Jump (A) lets go of the ladder, and the 60 frames after are enough to fall back to
            // the floor.
            Game.Press(KeyCode.A, 2, 60);
            Assert.False(p.climbing);
            Assert.True(p.GetComponent<CharacterController>().isGrounded);
            // The ledge climb starts again from the foot and ends on the ledge at x 26, y 5.
            ClimbOntoTheLedge();
            Assert.Equal(26f, p.transform.position.x, 2);
            Assert.Equal(5f, p.transform.position.y, 1);
            NoExceptions();
        }

        /// <summary>
        /// Replaces player one's whole pad state on each call, so any button not passed is
        /// released. Of the eleven button states, Start is first and A is eighth; the d-pad's
        /// fourth entry is Right. Pad() with no arguments releases everything.
        /// </summary>
        static void Pad(bool a = false, bool right = false, bool start = false)
        {
            var P = XInputDotNetPure.ButtonState.Pressed;
            var R = XInputDotNetPure.ButtonState.Released;
            XInputDotNetPure.GamePad.SetState(XInputDotNetPure.PlayerIndex.One, new XInputDotNetPure.GamePadState(true,
                new XInputDotNetPure.GamePadButtons(start ? P : R, R, R, R, R, R, R, a ? P : R, R, R, R),
                new XInputDotNetPure.GamePadDPad(R, R, R, right ? P : R), new XInputDotNetPure.GamePadThumbSticks(), new XInputDotNetPure.GamePadTriggers()));
        }

        [Fact]
        public void GamepadMovesThePlayerAndPauseStopsTheRumble()
        {
            try
            {
                Fresh();   // a test that ended paused leaves the rumble stopped
                Game.NewGame();
                Platformer3D p = Game.Player;
                float x0 = p.transform.position.x;
                Pad(right: true);
                // Forty frames with Right held move the player more than a unit and switch the
                // input type to Gamepad, which the finally sets back.
                Engine.Run(40);
                Assert.Equal(InputType.Gamepad, MainScr.inputType);
                Assert.True(p.transform.position.x - x0 > 1f);
                Pad(a: true);
                Engine.Run(15);
                Assert.True(p.transform.position.y > 1f);
                // Releasing everything and running 60 frames lets the player land from the jump
                // before the rumble checks.
                Pad();
                Engine.Run(60);

                // Rumble is scaled by the vibration setting (0.5), stopped while paused and resumed after.
                Controller.setRumble(1f, 0.5f, 10f);
                XInputDotNetPure.GamePad.GetVibration(XInputDotNetPure.PlayerIndex.One, out float left, out float right);
                // With vibration at 0.5, setRumble(1, 0.5, …) gives left 1 × 0.5 = 0.5 and right
                // 0.5 × 0.5 = 0.25.
                Assert.Equal(0.5f, left);
                Assert.Equal(0.25f, right);
                // Start is pressed for two frames and then released, so the next Start is a new
                // press. Ten frames later the game is paused and the left motor reads 0.
                Pad(start: true); Engine.Run(2); Pad(); Engine.Run(10);
                Assert.Equal(1, MainScr.sys_paused);
                XInputDotNetPure.GamePad.GetVibration(XInputDotNetPure.PlayerIndex.One, out left, out right);
                Assert.Equal(0f, left);
                // A second Start unpauses, and the left motor returns to 0.5, so the rumble was
                // held through the pause rather than dropped.
                Pad(start: true); Engine.Run(2); Pad(); Engine.Run(10);
                Assert.Equal(0, MainScr.sys_paused);
                XInputDotNetPure.GamePad.GetVibration(XInputDotNetPure.PlayerIndex.One, out left, out right);
                Assert.Equal(0.5f, left);
                NoExceptions();
            }
            finally
            {
                // Stops the rumble and clears the pad before Fresh, so the next test reads no pad
                // input. inputType is put back after the boot, since the pad made it Gamepad.
                Controller.setRumble(0f, 0f, 0f);
                XInputDotNetPure.GamePad.SetState(XInputDotNetPure.PlayerIndex.One, new XInputDotNetPure.GamePadState());
                Fresh();
                MainScr.inputType = InputType.Keyboard;
            }
        }

        // ---- rebinding ----

        [Fact]
        public void ReboundJumpKeyWorksAfterTheStartIsRunAgain()
        {
            try
            {
                Game.NewGame();
                OpenOptions(2);
                KeyConfigController kc = Pause.keyConfigController;
                // Opening row 2 must show the key-config menu in Keyboard mode, not the pad's.
                Assert.True(kc.active);
                Assert.Equal(InputType.Keyboard, kc.inputMode);
                Keys(Down(4));          // rows: Up, Down, Left, Right, Jump
                // A picks the Jump row, and the next key pressed, Z, becomes its binding.
                Keys(KeyCode.A, KeyCode.Z);
                Keys(Down(11));         // to Apply
                // Jump is row 4, so eleven Downs reach Apply on row 15. Apply writes inputs.conf
                // and returns to the options menu.
                Keys(KeyCode.A);
                Assert.Equal(KeyCode.Z, Controller.keyboardMapping[(int)Controller.Keys.Jump]);
                Assert.True(Pause.optionsMenuController.active, "Apply goes back to the options");
                // Checks the file's text as well as the in-memory mapping, since the later boot
                // can only read the file.
                Assert.Contains("\"keys\":[115,122,", File.ReadAllText(InputsFile));
                Keys(KeyCode.S, KeyCode.S);   // leave the menus, play on
                Assert.Equal(0, MainScr.sys_paused);

                // A new process starts from the default bindings; only the file can bring Z back.
                Controller.keyboardMapping[(int)Controller.Keys.Jump] = KeyCode.A;
                NewGameKeepingFiles();
                // Only inputs.conf could have put Z back after the reset above.
                Assert.Equal(KeyCode.Z, Controller.keyboardMapping[(int)Controller.Keys.Jump]);
                Platformer3D p = Game.Player;
                // A held for ten frames leaves the player on the floor, while Z lifts them above
                // 1: the old key no longer jumps.
                Game.Press(KeyCode.A, 10, 10);
                Assert.Equal(0f, p.transform.position.y, 2);
                Game.Press(KeyCode.Z, 10, 0);
                Assert.True(p.transform.position.y > 1f);
                NoExceptions();
            }
            finally { Fresh(); }
        }

        [Fact]
        public void RebindingSwapsAClashOnlyWithinItsGroupAndReturnCancels()
        {
            try
            {
                Game.NewGame();
                OpenOptions(2);
                Keys(Down(4));
                Keys(KeyCode.A, KeyCode.S);            // Jump to S: Attack (same group) gets A
                Keys(Down(9));                         // row 13: Confirm
                // Confirm's old key was A, so Right takes A. The menu still takes A to pick rows
                // after this, and the mapping is checked only after Apply below.
                Keys(KeyCode.A, KeyCode.RightArrow);   // Confirm to Right: Right (same group) gets A
                Keys(KeyCode.DownArrow);               // row 14: Cancel
                Keys(KeyCode.A, KeyCode.Return);       // refused: binding left, nothing changed
                // From Cancel on row 14, one Down reaches Apply on row 15.
                Keys(KeyCode.DownArrow, KeyCode.A);    // Apply
                // Reads the live mapping, indexed by the Keys enum cast to int.
                Func<Controller.Keys, KeyCode> key = k => Controller.keyboardMapping[(int)k];
                Assert.Equal(KeyCode.S, key(Controller.Keys.Jump));
                Assert.Equal(KeyCode.A, key(Controller.Keys.MeleeAttack));
                Assert.Equal(KeyCode.RightArrow, key(Controller.Keys.Confirm));
                Assert.Equal(KeyCode.A, key(Controller.Keys.Right));
                Assert.Equal(KeyCode.S, key(Controller.Keys.Cancel));   // shares S with Jump: other group, no swap
                NoExceptions();
            }
            finally { Fresh(); }
        }

        [Fact]
        public void InputsFileErrorsKeepTheBindings()
        {
            // Keys of the wrong length: the pad buttons are read, the keyboard stays as it was.
            Game.Boot();
            // Expected outcome: MeleeAttack's pad button becomes Y from the buttons array, while
            // its key stays the default S because the one-entry keys array is refused as a whole.
            File.WriteAllText(InputsFile, "{\"buttons\":[3,0],\"keys\":[122]}");
            Game.Boot(keepFiles: true);
            Assert.Equal(Controller.GamePadButtons.Y, Controller.gamepadMapping[(int)Controller.Keys.MeleeAttack]);
            Assert.Equal(KeyCode.S, Controller.keyboardMapping[(int)Controller.Keys.MeleeAttack]);
            // A file that doesn't parse is only logged, and left as it is.
            File.WriteAllText(InputsFile, "not json");
            Game.Boot(keepFiles: true);
            // The bad file is reported in the log, and it keeps its content afterwards: loading
            // does not overwrite it with defaults.
            Assert.Contains(Game.Log, l => l.StartsWith("Error: Error loading inputs config"));
            Assert.Equal("not json", File.ReadAllText(InputsFile));
            // A boot without keepFiles starts with no file, so the pad's MeleeAttack button is the
            // default X again.
            Game.Boot();
            Assert.Equal(Controller.GamePadButtons.X, Controller.gamepadMapping[(int)Controller.Keys.MeleeAttack]);
        }

        // ---- pause menu and its menus ----

        [Fact]
        public void PauseOpensEachMenuAndBackThenResumes()
        {
            try
            {
                Game.NewGame();
                PauseScreen ps = Pause;
                Keys(KeyCode.Escape);
                Assert.Equal(1, MainScr.sys_paused);
                Assert.Equal(0f, Time.timeScale);
                Assert.True(ps.pauseMenuController.active);
                // Kept to check below that the player did not move while time was stopped.
                Vector3 at = Game.Player.transform.position;

                // Opens the given pause row, checks its menu with open, and goes back with S. It
                // then presses Up as many times as it went Down, because the pause menu keeps its
                // cursor row after a submenu closes.
                Action<int, Func<bool>> entry = (row, open) =>
                {
                    Keys(Down(row));
                    Keys(KeyCode.A);
                    Assert.True(open(), "pause menu row " + row);
                    Keys(KeyCode.S);
                    Assert.True(ps.pauseMenuController.active);
                    Keys(Enumerable.Repeat(KeyCode.UpArrow, row).ToArray());
                };
                entry(0, () => ps.inventoryController.active);
                entry(1, () => ps.keyItemsController.active);

                Keys(Down(2));
                Keys(KeyCode.A);
                Assert.True(ps.recordsMenuController.active);
                Func<bool>[] records = { () => ps.archivesMenuController.active, () => ps.mapMenuController.active,
                    () => ps.statsMenuController.active, () => ps.achievementsMenuController.active };
                // Each records entry is opened with A and closed with S, and the cursor must still
                // be on its row before Down moves on. After four entries the cursor is on Back,
                // row 4.
                for (int i = 0; i < records.Length; i++)
                {
                    Keys(KeyCode.A);
                    Assert.True(records[i](), "records row " + i);
                    Keys(KeyCode.S);
                    Assert.True(ps.recordsMenuController.active);
                    Assert.Equal(i, ps.recordsMenuController.select);
                    Keys(KeyCode.DownArrow);
                }
                Keys(KeyCode.A);   // Back: the pause menu keeps its row (Records)
                Assert.True(ps.pauseMenuController.active);

                // From Records on row 2, one Down reaches Options.
                Keys(KeyCode.DownArrow);
                Keys(KeyCode.A);
                Assert.True(ps.optionsMenuController.active);
                // Rows 1 and 2 (pad keys and keyboard keys) open the same key-config menu. Row 3
                // opens the confirmation for going to the title, which S dismisses.
                Func<bool>[] options = { () => ps.settingsMenuController.active, () => ps.keyConfigController.active,
                    () => ps.keyConfigController.active, () => ps.confirmMenuController.active };
                for (int i = 0; i < options.Length; i++)
                {
                    Keys(KeyCode.A);
                    Assert.True(options[i](), "options row " + i);
                    Keys(KeyCode.S);
                    Assert.True(ps.optionsMenuController.active);
                    Keys(KeyCode.DownArrow);
                }
                Keys(KeyCode.S, KeyCode.S);   // Options, then the pause menu: Cancel unpauses
                Assert.Equal(0, MainScr.sys_paused);
                Assert.Equal(1f, Time.timeScale);
                // Thirty frames of Right after the checks show that play resumed once time did.
                Assert.Equal(at, Game.Player.transform.position);
                Input.SetKey(KeyCode.RightArrow, true);
                Engine.Run(30);
                Input.SetKey(KeyCode.RightArrow, false);
                Assert.True(Game.Player.transform.position.x > at.x + 1f, "play resumed");

                // Photo mode (debug) stops time and refuses Pause, which is not kept for its end.
                MainScr.sys_debug = 1;
                Keys(KeyCode.C);
                Assert.Equal(0f, Time.timeScale);
                // Escape is pressed during photo mode and then C ends it. The pause is still 0, so
                // the Escape was dropped, not held back until the end.
                Keys(KeyCode.Escape, KeyCode.C);
                Assert.Equal(1f, Time.timeScale);
                Assert.Equal(0, MainScr.sys_paused);
                NoExceptions();
            }
            finally { MainScr.sys_debug = 0; Fresh(); }
        }

        [Fact]
        public void SettingsAreAppliedAtOnceSavedAndLoadedAgain()
        {
            try
            {
                Game.NewGame();
                OpenOptions(0);
                // Rows: 0 resolution, 1 fullscreen, 2 vsync, 3 screen shake, 4 vibration, 5 HUD,
                // 6 damage display, 7 brightness, 8 master, 9 sfx, 10 bgm, 11 apply, 12 back.
                Keys(KeyCode.LeftArrow);                          // 1920x1080 -> 1600x900
                // Later steps continue from the row the previous one left: three Downs from row 0
                // reach screen shake on row 3, and the sequence ends on bgm at row 10 and Apply at
                // row 11.
                Keys(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.RightArrow);   // screen shake off
                // Vibration moves in steps of 5: from 50 to 55, read back as 0.55.
                Keys(KeyCode.DownArrow, KeyCode.RightArrow);      // vibration 55
                Keys(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.LeftArrow);   // damage display off
                Keys(KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.LeftArrow);   // brightness 40
                Keys(KeyCode.DownArrow, KeyCode.LeftArrow);       // master 95
                // bgm is already at 100, so Right keeps it there and the saved value stays 1.
                Keys(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.RightArrow);  // bgm stays 100
                Keys(KeyCode.DownArrow, KeyCode.A);               // apply
                Assert.True(Pause.optionsMenuController.active);
                // Apply takes effect at once: the screen width, the MainScr statics and the shader
                // brightness are read right after it, with no boot in between.
                Assert.Equal(1600, Screen.width);
                Assert.Equal(0, MainScr.screenShake);
                Assert.Equal(0.55f, MainScr.vibration, 3);
                Assert.Equal(0, MainScr.damageDisplay);
                Material screen = MainScr.MainCameraObj.GetComponent<GameBrightness>().mat;
                Assert.Equal(1.02f, screen.GetFloat("_Brightness"), 3);   // 0.7 + 40 * 0.008
                Assert.Equal(0.95f, MainScr.masterVolume, 3);
                Assert.Equal(1f, MainScr.bgmVolume);
                // The audio source's volume is the loudness curve of 0.95, not 0.95 itself.
                Assert.Equal(AudioHandler.GetLoudness(0.95f), MainScr.audioSource.volume, 3);
                string file = File.ReadAllText(SettingsFile);
                // The file keeps volumes as whole percents (95) and the resolution as a list index
                // (4), not as pixel sizes.
                Assert.Contains("\"masterVolume\":95", file);
                Assert.Contains("\"resolution\":4", file);

                Keys(KeyCode.S, KeyCode.S);
                // These are put back to their defaults in memory, so after the keepFiles boot only
                // settings.conf can explain 0.95 and 0.
                MainScr.masterVolume = 1f;   // a new process starts from the defaults
                MainScr.screenShake = 1;
                Game.Boot(keepFiles: true);
                Assert.Equal(0.95f, MainScr.masterVolume, 3);
                Assert.Equal(0, MainScr.screenShake);
                // Brightness is stored as 0.4, and the shader's 1.02 is rebuilt from it on boot.
                Assert.Equal(0.4f, MainScr.brightness, 3);
                Assert.Equal(1.02f, MainScr.MainCameraObj.GetComponent<GameBrightness>().mat.GetFloat("_Brightness"), 3);
                NoExceptions();
            }
            finally { Screen.SetResolution(1920, 1080, true); Fresh(); }
        }

        [Fact]
        public void CancelledSettingsAreDropped()
        {
            try
            {
                Game.NewGame();
                OpenOptions(0);
                // Eight Downs from row 0 reach master on row 8.
                Keys(Down(8));
                Keys(KeyCode.LeftArrow, KeyCode.LeftArrow, KeyCode.S);   // master 90, then Cancel
                Assert.True(Pause.optionsMenuController.active);
                // Cancel drops the unapplied change: back in the options menu, master is still 1.
                Assert.Equal(1f, MainScr.masterVolume);
                // The Up presses leave the cursor on Settings for A to reopen it, and the settings
                // start again from the applied 100, not the cancelled 90.
                Keys(KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.A);
                Keys(Down(8));
                Keys(KeyCode.RightArrow, KeyCode.RightArrow);   // from 100 again: stays 100
                // From master on row 8, three Downs reach Apply on row 11; the file then holds
                // 100.
                Keys(Down(3));
                Keys(KeyCode.A);
                Assert.Equal(1f, MainScr.masterVolume);
                Assert.Contains("\"masterVolume\":100", File.ReadAllText(SettingsFile));
                NoExceptions();
            }
            finally { Fresh(); }
        }

        // ---- the HUD's parts ----

        [Fact]
        public void TheTutorialShowsAtTheSpawnTheHudSettingHidesAndShowsTheHudAndKeyConfigMovesItsScrollBar()
        {
            try
            {
                Game.NewGame();
                // At the spawn the tutorial is up, showing the keyconfig_jump text, with its
                // canvas alpha above 0.
                Assert.True(TutorialMessage.visible);
                Assert.Equal("keyconfig_jump", TutorialMessage.text);
                Assert.True(MainScr.HUDMain.tutorialMessage.GetComponent<CanvasGroup>().alpha > 0f);
                // The HUD parts are gathered once before the setting changes, so the same objects
                // are checked hidden and then shown again.
                HUDRender[] parts = MainScr.GameHUDObj.GetComponentsInChildren<HUDRender>();
                Assert.NotEmpty(parts);
                OpenOptions(0);
                // HUD is row 5, and six Downs from it reach Apply on row 11.
                Keys(Down(5));
                Keys(KeyCode.LeftArrow);   // HUD: changeable -> hidden
                Keys(Down(6));
                Keys(KeyCode.A);
                Assert.True(parts.All(p => !p.IsVisible()));
                // Apply returns to the options menu on Settings, so A reopens the settings at row
                // 0.
                Keys(KeyCode.A);
                Keys(Down(5));
                Keys(KeyCode.RightArrow, KeyCode.RightArrow);   // hidden -> changeable -> always
                Keys(Down(6));
                Keys(KeyCode.A);
                Assert.True(parts.All(p => p.IsVisible()));

                // From Settings, two Downs reach the keyboard keys row.
                Keys(Down(2));
                Keys(KeyCode.A);   // keyboard keys: 18 rows, 5 in view
                RectTransform thumb = Pause.keyConfigController.scrollBar.scrollbar;
                // The thumb starts at -32 with the first row chosen, and drops below -100 once ten
                // Downs move the cursor past the rows in view.
                Assert.Equal(-32f, thumb.anchoredPosition.y);
                Keys(Down(10));
                Assert.True(thumb.anchoredPosition.y < -100f, "thumb at " + thumb.anchoredPosition.y);
                // After 30 frames the selector sits at row 10's height, to one decimal.
                Engine.Run(30);
                KeyConfigController kc = Pause.keyConfigController;
                Assert.Equal(kc.menuSelectStates[10].transform.parent.position.y, kc.selectRT.position.y, 1);
                NoExceptions();
            }
            finally { MainScr.hudDisplay = 1; Fresh(); }
        }

        [Fact]
        public void ArchivesAndAchievementsScrollTheChosenRowIntoViewWithTheCursorOnIt()
        {
            try
            {
                Game.NewGame();
                // Escape, two Downs to Records, A to open it, then A on its first row to open the
                // Archives.
                Keys(KeyCode.Escape, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.A, KeyCode.A);
                ArchivesMenuController am = Pause.archivesMenuController;
                Assert.True(am.active);
                // Twelve Downs choose row 12, and 30 frames give the list time to scroll before
                // positions are read.
                Keys(Down(12));
                Engine.Run(30);
                Transform row = am.menuSelectStates[12].transform;   // rows 64 apart, 10 in view
                // With rows 64 apart and 10 in view, a visible row lies between 0 and -9 × 64 =
                // -576, and the cursor must share row 12's y.
                Assert.InRange(row.position.y, -9 * 64f, 0f);
                Assert.Equal(row.position.y, am.selectRT.position.y, 1);

                // S returns to Records on row 0. Two Ups go through Back on row 4 to Achievements
                // on row 3, so the records menu wraps at its top.
                Keys(KeyCode.S, KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.A);   // Records, up to Achievements
                AchievementsMenuController ac = Pause.achievementsMenuController;
                Assert.True(ac.active);
                Keys(Down(7));
                Engine.Run(30);
                row = ac.menuSelectStates[7].transform;   // rows 128 apart, 5 in view
                // Same check with rows 128 apart and 5 in view: between 0 and -4 × 128 = -512.
                Assert.InRange(row.position.y, -4 * 128f, 0f);
                Assert.Equal(row.position.y, ac.selectRT.position.y, 1);
                NoExceptions();
            }
            finally { Fresh(); }
        }

        [Fact]
        public void TitleSettingsChangeTheLanguage()
        {
            // A boot without a new game stays on the title screen, whose menu these keys drive.
            Game.Boot();
            int sent = 0;
            bool listening = true;   // EventManager has no way to stop listening
            // The handler stays registered after the test, so it counts only while listening is
            // true.
            EventManager.StartListening("UpdateLanguage", () => { if (listening) sent++; });
            try
            {
                Keys(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.A);   // New Game -> Settings
                SettingsMenuController s = MainScr.TitleScreenObj.GetComponent<TitleScreen>().settingsMenu;
                Assert.True(s.active);
                // Title rows: 0 fps, 1-3 screen, 4-11 as in the pause menu, 12 language, 13 apply.
                Keys(Down(12));
                // On the language row, 12, Right moves to the next language, one Down reaches
                // Apply on row 13, and A applies.
                Keys(KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.A);
                // Apply closes the settings with a fade. The wait lasts until the menu is inactive
                // and fully transparent, at most 60 frames, and then two more frames pass before
                // the checks.
                Assert.True(Game.RunUntil(() => !s.active && s.GetComponent<CanvasGroup>().alpha == 0f, 60));
                Engine.Run(2);
                Assert.Equal("JA", MainScr.language);
                // The apply sent UpdateLanguage exactly once.
                Assert.Equal(1, sent);
                // The file stores the language as an index, 1 here, not as the code JA.
                Assert.Contains("\"language\":1", File.ReadAllText(SettingsFile));
                Assert.Equal("Yes", MainScr.GetString("sys_dia04"));   // no JA strings here: English stands in
                NoExceptions();
            }
            finally
            {
                // Stops the counting handler and puts the language back to EN in memory before the
                // clean boot.
                listening = false;
                MainScr.language = "EN";
                Fresh();
            }
        }
    }
}
