using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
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
            Assert.Empty(Game.Exceptions());
        }

        [Fact]
        public void NewGameLoadsTheFirstAreaWithTheStartingStatsAndBellflower()
        {
            Game.NewGame();
            Assert.True(SceneManager.GetSceneByName("ChurchA").isLoaded);
            Assert.False(MainScr.TitleScreenObj.activeInHierarchy);
            Assert.Equal(5, GameData.current.player_level);
            Assert.Equal(300, GameData.current.player_maxhp);
            Assert.Same(GameData.itemDatabase.GetItem("bellflower").itemDef, GameData.inventory.GetActiveEquip(0).itemDef);
            Assert.Empty(Game.Exceptions());
        }
    }
}
