using System;
using System.IO;
using System.Linq;
using Galaxy.Api;
using Steamworks;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// ACH12 (20 silver coins) earned in ChurchA; Steam and GOG sign in only where a test sets the
    /// stand-in's switch, which Dispose puts back. The mystery gift's ownership check is left as it is.
    /// </summary>
    public class AchievementTests : IDisposable
    {
        static string AchievementsFile { get { return Path.Combine(Game.DataDir, "achievements.dat"); } }

        public void Dispose()
        {
            SteamAPI.clientRunning = false;
            IUser.signInSucceeds = false;
            SteamUserStats.achieved.Clear();
            IStats.achieved.Clear();
        }

        /// <summary>New game with 19 silver coins already found; walks onto the coin by the spawn and picks it up.</summary>
        static void PickUpTwentiethCoin()
        {
            Game.NewGame();
            GameData.current.MomoEvent[8] = 19;
            Input.SetKey(KeyCode.RightArrow, true);
            Assert.True(Game.RunUntil(() => Game.Player.transform.position.x > 1.5f, 120), "the player never reached the coin");
            Input.SetKey(KeyCode.RightArrow, false);
            Engine.Run(10);
            Game.Press(KeyCode.UpArrow);
            Assert.Equal(20, GameData.current.MomoEvent[8]);
        }

        /// <summary>Pause → Records → Achievements; the menu's rows, each its title and description.</summary>
        static TMP_Text[][] OpenAchievementsMenu()
        {
            foreach (KeyCode k in new[] { KeyCode.Escape, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.A, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.A })
                Game.Press(k, 2, 30);
            AchievementsMenuController menu = Object.FindObjectOfType<PauseScreen>().achievementsMenuController;
            Assert.True(menu.active);
            return menu.menuSelectStates.Select(row => row.GetComponentsInChildren<TMP_Text>()).ToArray();
        }

        [Fact]
        public void TheTwentiethSilverCoinUnlocksAnAchievementKeptInTheFileAndShownInTheMenu()
        {
            PickUpTwentiethCoin();
            Assert.True(MainScr.achievementManager.HasAchievement("ACH12"));
            Assert.True(File.Exists(AchievementsFile));
            Engine.Run(60);
            Assert.Empty(SteamUserStats.achieved);  // neither store is signed in
            Assert.Empty(IStats.achieved);

            Game.Boot(keepFiles: true);
            Assert.True(MainScr.achievementManager.HasAchievement("ACH12"));
            Assert.False(MainScr.achievementManager.HasAchievement("ACH0"));
            Game.Press(KeyCode.A);
            Game.Press(KeyCode.A);
            Assert.True(Game.RunUntil(() => DebugMapSelector.loaded && !DebugMapSelector.loading));
            Engine.Run(30);
            TMP_Text[][] rows = OpenAchievementsMenu();
            TMP_Text[] earned = rows[10], locked = rows[0];  // ACH12 is the table's 11th entry
            Assert.Equal(new[] { "20 Silver Coins", "Collect 20 silver coins." }, earned.Take(2).Select(t => t.text));
            Assert.Equal(1f, earned[0].color.a);
            Assert.Equal(new[] { "???", "" }, locked.Take(2).Select(t => t.text));
            Assert.Equal(0.5f, locked[0].color.a);
            for (int i = 0; i < 3; i++) Game.Press(KeyCode.S, 2, 30);  // back out to play again
            Assert.Equal(0, MainScr.sys_paused);
            Assert.Empty(Game.Exceptions());
        }

        [Fact]
        public void SteamGetsTheUnlockWhenItsClientRunsAndGalaxyThenGetsNothing()
        {
            SteamAPI.clientRunning = true;
            IUser.signInSucceeds = true;
            PickUpTwentiethCoin();
            Engine.Run(60);
            Assert.Equal(new[] { "ACH12" }, SteamUserStats.achieved);
            Assert.Empty(IStats.achieved);
        }

        [Fact]
        public void GalaxyGetsTheUnlockOnceSignedInAndItsStatsHaveArrived()
        {
            IUser.signInSucceeds = true;
            PickUpTwentiethCoin();
            Assert.True(GalaxyManager.Instance.IsSignedIn());
            Assert.True(Game.RunUntil(() => IStats.achieved.Count > 0, 120), "the unlock never reached Galaxy");
            Assert.Equal(new[] { "ACH12" }, IStats.achieved);
            Assert.Empty(SteamUserStats.achieved);
        }

        [Fact]
        public void AnUnlockInTheFileReachesSteamAtTheNextStart()
        {
            PickUpTwentiethCoin();
            SteamAPI.clientRunning = true;
            Game.Boot(keepFiles: true);
            Assert.Equal(new[] { "ACH12" }, SteamUserStats.achieved);
        }

        /// <summary>
        /// The gift rests on an ownership check of the earlier games (their Steam registry entries);
        /// with no entry the NPC removes itself and gives nothing. The case with an entry is left alone.
        /// </summary>
        [Fact]
        public void WithoutTheEarlierGamesTheMysteryGiftIsRemovedAndGivesNothing()
        {
            Game.NewGame();
            Assert.Null(GameObject.Find("MysteryGift"));
            Assert.Equal(0, GameData.current.MomoEvent[218]);
            Assert.False(GameData.inventory.HasItem(GameData.itemDatabase.GetItemDef("momoleaf")));
            Assert.Empty(Game.Exceptions());
        }
    }
}
