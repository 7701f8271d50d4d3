/*
 * Checks that progress, settings, key bindings and achievements survive a restart. Each test plays
 * through simulated keys and frames (Game.Press, Engine.Run, Game.RunUntil), then calls
 * Game.Boot(keepFiles: true) to start again with the files in Game.DataDir kept, and compares the
 * title screen and static game state with what was written. Saves are made by walking a new game
 * right to the bell and pressing Up, which writes the chosen slot's file. Broken or short config
 * files are written straight to disk to check that loading logs an error and leaves the defaults
 * in place.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>Saving at the bell, the title's slots, and settings, bindings and achievements on disk.</summary>
    public class SaveLoadTests
    {
        // SaveLoad fixes its file paths when first touched, which Mono may do while compiling a test
        // that names it: Game's setup (the data folder) must run before.
        static SaveLoadTests() { System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Game).TypeHandle); }

        /// <summary>
        /// The slot index is zero-based: SlotFile(0) is save0.sav, which the title lists as "Slot
        /// 1".
        /// </summary>
        static string SlotFile(int i) { return Path.Combine(Game.DataDir, "saves", "save" + i + ".sav"); }
        /// <summary>
        /// Read through MainScr on every use instead of being cached, so it is not held across
        /// Game.Boot calls.
        /// </summary>
        static TitleScreen Title { get { return MainScr.TitleScreenObj.GetComponent<TitleScreen>(); } }

        /// <summary>New game on the first slot (or down that many), the intro skipped, walks to the bell at x 7.</summary>
        static void NewGameAndWalkToBell(int slotDowns = 0)
        {
            // slotDowns moves the cursor down the slot list from the first slot; the Load Game
            // test passes 1 so that the save lands in the second slot.
            Game.StartNewGame(slotDowns);
            Game.SkipIntro();
            // Lets the new area run for a few frames before Right is held.
            Engine.Run(20);
            Input.SetKey(KeyCode.RightArrow, true);
            // Fails the test if the player hasn't passed x 6.5 within 200 frames, so a blocked
            // walk shows up here and not as a missing save later.
            Assert.True(Game.RunUntil(() => MainScr.PlayerObj.transform.position.x > 6.5f, 200));
            Input.SetKey(KeyCode.RightArrow, false);
            // Gives the player frames to come to rest after the key is released.
            Engine.Run(20);
        }

        static void WaitForArea()
        {
            // Both flags are checked because loaded can already be true from an earlier area while
            // the next one is still loading.
            Assert.True(Game.RunUntil(() => DebugMapSelector.loaded && !DebugMapSelector.loading), "the area never finished loading");
            Engine.Run(20);
        }

        [Fact]
        public void SavedAtTheBellLoadsBackInTheNextRun()
        {
            NewGameAndWalkToBell();
            // Each value differs from a new game's, so every assertion after the reload can only
            // pass if that value was written and read back. HP 10 is below the maximum so the
            // bell's heal can be seen.
            Platformer3D.player_money = 123;
            Platformer3D.player_hp = 10;
            GameData.SetFlag(500, 3);
            GameData.current.UnlockArchive(4);
            GameData.current.mapDiscoveryData[3, 4] = 1;
            GameData.inventory.Add(GameData.itemDatabase.GetItem("azurina"));
            // 3725 s is 1 h 2 min 5 s, which the slot text below shows as 01:02:05.
            PlaytimeCounter.playtime = 3725f;
            Vector3 pos = MainScr.PlayerObj.transform.position;
            Game.Press(KeyCode.UpArrow, 3, 10);
            Assert.True(File.Exists(SlotFile(0)));
            Assert.Equal(300f, Platformer3D.player_hp);            // the save point heals
            Assert.NotEqual("invisible", SaveNotificationScr.mode);  // and shows the notice
            Assert.Empty(Game.Exceptions());

            // Restarts the game while keeping the save file that was just written.
            Game.Boot(keepFiles: true);
            // "LV 5" is the starting level, which nothing here changes.
            Assert.Equal("Slot 1   Church   LV 5   01:02:05", Title.slotTexts[0].text);
            Assert.Equal("Slot 2   - Empty -", Title.slotTexts[1].text);
            // With a save on disk, A on the title goes straight to Continue. The empty boot in the
            // next test needs Up to reach it.
            Game.Press(KeyCode.A);                                  // Continue
            WaitForArea();
            Assert.Equal("ChurchA", SceneManager.GetActiveScene().name);
            Assert.Equal(pos.x, MainScr.PlayerObj.transform.position.x, 2);
            Assert.Equal(pos.y, MainScr.PlayerObj.transform.position.y, 2);
            Assert.Equal(123, Platformer3D.player_money);
            Assert.Equal(5, Platformer3D.player_level);
            // Expects 300 and not the 10 set above, because the heal happened before the file was
            // written.
            Assert.Equal(300f, Platformer3D.player_hp);
            // Uses >= because the counter keeps running after the load.
            Assert.True(PlaytimeCounter.playtime >= 3725f);
            // The flag set through GameData.SetFlag is read back through MomoEvent.
            Assert.Equal(3, GameData.current.MomoEvent[500]);
            Assert.True(GameData.current.archiveData[4].unlocked);
            // Archive 5 stays locked, which shows that only the archive entry unlocked above was
            // restored.
            Assert.False(GameData.current.archiveData[5].unlocked);
            Assert.Equal(1, GameData.current.mapDiscoveryData[3, 4]);
            // Cell (8, 8) was discovered by the new game itself, not set here, so discovery from
            // play is saved too.
            Assert.Equal(1, GameData.current.mapDiscoveryData[8, 8]);
            Assert.True(GameData.inventory.HasItem(GameData.itemDatabase.GetItemDef("azurina")));
            Assert.Same(GameData.itemDatabase.GetItemDef("bellflower"), GameData.inventory.GetActiveEquip(0).itemDef);
            Assert.False(MainScr.TitleScreenObj.activeInHierarchy);
            Assert.Equal(0, MainScr.sys_cutscene);                  // the loaded game is playable
            Assert.Empty(Game.Exceptions());
        }

        [Fact]
        public void LoadGameListsTheSlotsAndLoadsOnlyOneHoldingASave()
        {
            Game.Boot();
            // No save anywhere: Continue and Load Game do nothing.
            Game.Press(KeyCode.UpArrow);                            // New Game → Continue
            Game.Press(KeyCode.A);
            Game.Press(KeyCode.DownArrow);
            Game.Press(KeyCode.DownArrow);                          // Load Game
            Game.Press(KeyCode.A);
            // An alpha of 0 means the slot list never opened.
            Assert.Equal(0f, Title.slotGroup.alpha);
            Assert.True(MainScr.TitleScreenObj.activeInHierarchy);

            // A save in the second slot: New Game picks the first empty slot, Load Game the saved one.
            NewGameAndWalkToBell(1);
            Game.Press(KeyCode.UpArrow, 3, 10);
            // The save must be in the second slot only.
            Assert.True(File.Exists(SlotFile(1)) && !File.Exists(SlotFile(0)));
            Game.Boot(keepFiles: true);
            Game.Press(KeyCode.DownArrow);
            Game.Press(KeyCode.DownArrow);                          // Load Game
            Game.Press(KeyCode.A);
            Game.Press(KeyCode.UpArrow);                            // to the empty first slot
            Game.Press(KeyCode.A);
            Assert.True(MainScr.TitleScreenObj.activeInHierarchy);  // an empty slot can't be loaded
            // Back down to the slot holding the save.
            Game.Press(KeyCode.DownArrow);
            Game.Press(KeyCode.A);
            WaitForArea();
            Assert.Equal(1, MainScr.saveSlot);
            Assert.Equal("ChurchA", SceneManager.GetActiveScene().name);
            Assert.True(MainScr.PlayerObj.transform.position.x > 6.5f);
            // MainScr.saveSlot is static, so it is set back to the first slot for the tests that
            // run later.
            MainScr.saveSlot = 0;
            Assert.Empty(Game.Exceptions());
        }

        [Fact]
        public void NewGameOnAUsedSlotKeepsItsSaveUntilTheNextSave()
        {
            NewGameAndWalkToBell();
            // Saves to the first slot before restarting.
            Game.Press(KeyCode.UpArrow, 3, 10);
            Game.Boot(keepFiles: true);
            Game.Press(KeyCode.DownArrow);                          // New Game
            Game.Press(KeyCode.A);
            Game.Press(KeyCode.UpArrow);                            // from the first free slot back to the used one
            Game.Press(KeyCode.A, 2, 60);
            Game.Press(KeyCode.A);                                  // the brightness prompt
            WaitForArea();
            // The new game runs on the used slot 0.
            Assert.Equal(0, MainScr.saveSlot);
            // The player starts at the area's beginning, not at the bell, yet the old save file
            // stays on disk until the next save replaces it.
            Assert.True(MainScr.PlayerObj.transform.position.x < 2f);
            Assert.True(File.Exists(SlotFile(0)));
            Assert.Empty(Game.Exceptions());
        }

        [Fact]
        public void SettingsBindingsAndAchievementsAreReadBackInTheNextRun()
        {
            Game.Boot();
            Assert.True(File.Exists(Path.Combine(Game.DataDir, "settings.conf")));   // missing files: defaults written
            Assert.True(File.Exists(Path.Combine(Game.DataDir, "inputs.conf")));
            // The volume is stored as a whole percentage: 40 is read back after the reboot as
            // MainScr.bgmVolume 0.4.
            SaveLoad.gameSettingsData.bgmVolume = 40;
            SaveLoad.SaveSettings();
            SaveLoad.gameInputConfigData.keyProps[12].keyCode = KeyCode.Return;       // Confirm
            SaveLoad.SaveInputs();
            // The call must report success for ACH3 to count as written.
            Assert.True(MainScr.achievementManager.SetAchievement("ACH3"));

            Game.Boot(keepFiles: true);
            Assert.Equal(0.4f, MainScr.bgmVolume);
            Assert.Equal(KeyCode.Return, Controller.keyboardMapping[(int)Controller.Keys.Confirm]);
            Assert.True(MainScr.achievementManager.HasAchievement("ACH3"));
            Assert.False(MainScr.achievementManager.HasAchievement("ACH4"));
            // Return now confirms on the title, so the binding took effect on input and was not
            // only stored.
            Game.Press(KeyCode.Return);                              // New Game's slot list opens
            Assert.True(Game.RunUntil(() => Title.slotGroup.alpha > 0.9f, 60));
            // A boot without kept files brings back the defaults, and ApplySettings pushes them
            // into the running game so that later tests start from the default volume.
            Game.Boot();                                             // back to the default bindings and volume
            SaveLoad.gameSettingsData.ApplySettings();
            Assert.Empty(Game.Exceptions());
        }

        [Fact]
        public void CorruptSettingsBindingsAndAchievementsAreLoggedAndLeftAsTheyAre()
        {
            // The first boot writes the default files, which are then replaced with content that
            // can't be parsed.
            Game.Boot();
            string settings = Path.Combine(Game.DataDir, "settings.conf"), inputs = Path.Combine(Game.DataDir, "inputs.conf"), ach = Path.Combine(Game.DataDir, "achievements.dat");
            File.WriteAllText(settings, "{\"bgmVolume\": ");
            File.WriteAllText(inputs, "not json");
            File.WriteAllBytes(ach, new byte[] { 0x7d, 0x7b });
            Game.Boot(keepFiles: true);
            // The broken files are still on disk unchanged: loading does not replace them with
            // defaults.
            Assert.Equal("{\"bgmVolume\": ", File.ReadAllText(settings));
            Assert.Equal("not json", File.ReadAllText(inputs));
            // In memory the defaults stay: volume 100 and Confirm on A.
            Assert.Equal(100, SaveLoad.gameSettingsData.bgmVolume);
            Assert.Equal(1.1f, MainScr.MainCameraObj.GetComponent<GameBrightness>().mat.GetFloat("_Brightness"), 3);   // the neutral brightness
            Assert.Equal(KeyCode.A, Controller.keyboardMapping[(int)Controller.Keys.Confirm]);
            // Reading the broken achievements file reports failure.
            Assert.False(SaveLoad.LoadAchievementData());
            // Each failure is logged with an "Error: " prefix and its own message.
            Assert.Contains(Game.Log, l => l.StartsWith("Error: Error loading settings config"));
            Assert.Contains(Game.Log, l => l.StartsWith("Error: Error loading inputs config"));
            Assert.Contains(Game.Log, l => l.StartsWith("Error: [ACHIEVEMENTS] Error loading achievement data"));
        }

        [Fact]
        public void BindingsWithAShortKeyListKeepTheKeysButLoadTheButtons()
        {
            Game.Boot();
            // The button list has two entries but the key list only one.
            File.WriteAllText(Path.Combine(Game.DataDir, "inputs.conf"), "{\"buttons\":[3,4],\"keys\":[100]}");
            Game.Boot(keepFiles: true);
            // Button entry 0 goes to MeleeAttack and entry 1 to Jump.
            Assert.Equal((Controller.GamePadButtons)3, Controller.gamepadMapping[(int)Controller.Keys.MeleeAttack]);
            Assert.Equal((Controller.GamePadButtons)4, Controller.gamepadMapping[(int)Controller.Keys.Jump]);
            // The single key entry is not applied: MeleeAttack keeps its default S.
            Assert.Equal(KeyCode.S, Controller.keyboardMapping[(int)Controller.Keys.MeleeAttack]);
            // Brings back the default bindings for later tests.
            Game.Boot();
        }

        [Fact]
        public void HittingTheBellRingsItOncePerSwing()
        {
            NewGameAndWalkToBell();
            File.Delete(SlotFile(0));                               // the intro's save
            BellSave bell = Object.FindObjectOfType<BellSave>();
            // Counts the hit effects by their name prefix.
            System.Func<int> rings = () => Object.FindObjectsOfType<GameObject>().Count(g => g.name.StartsWith("BellHitFx"));
            // A jumps and S swings at the bell.
            Game.Press(KeyCode.A, 8, 0);                            // jump, and swing at the bell
            Game.Press(KeyCode.S, 2, 2);
            Assert.True(bell.audioSource.isPlaying);
            Engine.Run(30);
            // One swing makes exactly one effect, even after 30 more frames.
            Assert.Equal(1, rings());
            Assert.False(File.Exists(SlotFile(0)));                 // ringing it doesn't save
            Game.Press(KeyCode.A, 8, 0);
            Game.Press(KeyCode.S, 2, 30);
            // A second swing makes the second effect.
            Assert.Equal(2, rings());
        }
    }
}
