/*
 * Checks start-up from boot to the first playable area: the title screen with its strings and
 * song, New Game's brightness prompt leading into the first area and its intro, the command-line
 * debug switch that opens the warp menu, and a new game's starting stats. Each test starts from
 * Game.Boot or Game.NewGame, or from Program.Main, drives it with simulated keys, and checks
 * static game state.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void BootReachesTheTitleScreenWithItsStringsLoaded()
        {
            Game.Boot();
            Assert.True(SceneManager.GetSceneByName("Persistent").isLoaded);
            Assert.True(MainScr.TitleScreenObj.activeInHierarchy);
            Assert.Equal("New Game", MainScr.TitleScreenObj.GetComponent<TitleScreen>().optionTexts[1].text);
            MusicController music = MainScr.MusicControllerObj.GetComponent<MusicController>();
            Assert.Equal(3, music.currentBGM);                    // the title's song
            Assert.True(music.source[0].isPlaying);
            Assert.Empty(Game.Exceptions());
        }

        [Fact]
        public void NewGameAsksForTheBrightnessThenLoadsTheFirstAreaFacingLeftWithItsIntro()
        {
            Game.Boot();
            // With no save on disk the cursor starts on New Game, so A picks it.
            Game.Press(KeyCode.A);
            Game.Press(KeyCode.A, 2, 60);                          // the prompt takes keys after a second
            Transform prompt = MainScr.TitleScreenObj.GetComponent<TitleScreen>().brightnessSetup.transform;
            TMP_Text text = prompt.GetChild(0).GetComponent<TMP_Text>();
            Assert.Equal("Adjust the brightness.", text.text);
            Assert.True(text.color.a >= 1f, "the prompt never faded in");
            Material screen = MainScr.MainCameraObj.GetComponent<GameBrightness>().mat;
            // The default setting of 50 gives 0.7 + 50 * 0.008 = 1.1.
            Assert.Equal(1.1f, screen.GetFloat("_Brightness"), 3);
            // Right raises the setting by 5, from 50 to 55.
            Game.Press(KeyCode.RightArrow);
            Assert.Equal(1.14f, screen.GetFloat("_Brightness"), 3);  // 55: 0.7 + 55 * 0.008
            Assert.Equal(20f, prompt.GetChild(1).GetChild(0).localPosition.x, 3);
            Game.Press(KeyCode.A);
            // The chosen setting is stored as a fraction: 55 becomes 0.55.
            Assert.Equal(0.55f, MainScr.brightness, 3);
            Assert.True(Game.RunUntil(() => DebugMapSelector.loaded && !DebugMapSelector.loading), "the first area never finished loading");
            Assert.Equal("ChurchA", SceneManager.GetActiveScene().name);
            Assert.Equal(-1f, Game.Player.facingDirection.x);      // as StartIntroCutscene's spawn_forward says
            // The prompt has faded out once the area is in.
            Assert.Equal(0, text.color.a, 2);
            Assert.NotNull(Object.FindObjectOfType<FranIntroCutsceneB>());
            Assert.Empty(Game.Exceptions());
        }

        [Fact]
        public void TheDebugSwitchOpensTheWarpMenu()
        {
            // Program.Main below boots the game itself, so the engine and the log are cleared
            // first.
            Engine.Reset();
            Game.Log.Clear();
            DebugMapSelector.Show = true;                          // as a new process has it
            try
            {
                // Main must return 0 after running the 30 frames that --frames asks for.
                Assert.Equal(0, global::Player.Program.Main(new[] { "--debug", "--frames", "30" }));
                // Up from the start, as in a development build; Back closes and opens it.
                Assert.True(DebugMapSelector.Show);
                Assert.StartsWith("MAP WARP SELECT", MainScr.MapSelectorObj.GetComponent<Text>().text);
                Game.Press(KeyCode.Backspace, 3, 3);
                Assert.False(DebugMapSelector.Show);
                Game.Press(KeyCode.Backspace, 3, 3);
                Assert.True(DebugMapSelector.Show);
                Assert.Empty(Game.Exceptions());
            }
            finally
            {
                // Runs even when an assertion fails, so the debug statics set by --debug don't
                // reach later tests.
                MainScr.sys_debug = 0;
                MainScr.debugMode = false;
            }
        }

        [Fact]
        public void NewGameLoadsTheFirstAreaWithTheStartingStatsAndBellflower()
        {
            Game.NewGame();
            Assert.True(SceneManager.GetSceneByName("ChurchA").isLoaded);
            Assert.False(MainScr.TitleScreenObj.activeInHierarchy);
            Assert.Equal(5, GameData.current.player_level);
            Assert.Equal(300, GameData.current.player_maxhp);
            // The bellflower is equipped in the first slot from the start.
            Assert.Same(GameData.itemDatabase.GetItem("bellflower").itemDef, GameData.inventory.GetActiveEquip(0).itemDef);
            Assert.Empty(Game.Exceptions());
        }
    }
}
