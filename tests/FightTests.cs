using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Fights from the start: the slug in ChurchA (CommonEnemy + SlugBehaviour) and the boss Harina
    /// in her arena (CellarE), reached through the warp gate past the slug.
    /// </summary>
    public class FightTests
    {
        static string Errors() { return string.Join("\n", Game.Exceptions().Select(e => string.Join(" / ", e.Split('\n').Take(4))).Distinct()); }

        static SlugBehaviour Slug { get { return Object.FindObjectOfType<SlugBehaviour>(); } }

        /// <summary>Walks right from the spawn point until x, or until the limit.</summary>
        static void WalkRightTo(float x, int limit = 900)
        {
            Input.SetKey(KeyCode.RightArrow, true);
            Game.RunUntil(() => Game.Player.transform.position.x >= x, limit);
            Input.SetKey(KeyCode.RightArrow, false);
        }

        /// <summary>Presses Attack every 12 frames until done() or the limit of swings.</summary>
        static bool AttackUntil(System.Func<bool> done, int swings = 200)
        {
            for (int i = 0; i < swings && !done(); i++) Game.Press(KeyCode.S, 2, 10);
            return done();
        }

        [Fact]
        public void HittingTheSlugDealsStatDamageAndItsDeathPaysItsMunny()
        {
            Game.NewGame();
            SlugBehaviour slug = Slug;
            WalkRightTo(19.5f);
            Game.Press(KeyCode.S, 2, 10);
            // Slash 10 + phys_attack 5 = 15 against PhysDefense 10: 15*15/25 = 9.
            Assert.Equal(15, 10 + (int)Platformer3D.phys_attack);
            Assert.Equal(40f - 9f, slug.hp);
            Assert.True(slug.HealthBarInstance.activeSelf, "its bar never showed");
            Assert.Equal(31f / 40f, slug.HealthBarInstance.GetComponent<Renderer>().material.GetFloat("_HPFill"), 3);
            Assert.True(slug.alert);
            Assert.True(AttackUntil(() => slug == null));
            Assert.Equal(20, Platformer3D.player_money);
            Assert.Equal(1, GameData.current.MomoEvent[6]);
            // The HUD's ink: the "+N ink" pop-up over the player (the HUD was up while attacking) and the ink bar.
            Assert.StartsWith("+20 ", MainScr.HUDMain.inkCollectText.GetComponent<TMPro.TMP_Text>().text);
            Assert.True(Object.FindObjectOfType<PlayerXPBar>().slider3.rectTransform.localScale.x > 0f);
            Assert.Equal(300f, Platformer3D.player_hp);
            Assert.True(!Game.Exceptions().Any(), Errors());
        }

        [Fact]
        public void SlugContactHitsTakeAThirdOfMaxHpThenGameOverAndContinueRetries()
        {
            Game.NewGame();
            WalkRightTo(19.5f);
            Input.SetKey(KeyCode.RightArrow, true);
            Assert.True(Game.RunUntil(() => Platformer3D.player_hp < 300f, 300), Errors());
            // Contact damage is ceil(300 * 34 / 100) = 102, then 90 frames of invincibility.
            Assert.Equal(198f, Platformer3D.player_hp);
            Assert.Equal(90f, Game.Player.invincibility_frames, 0);
            Engine.Run(30);
            Assert.Equal(0.66f, Object.FindObjectOfType<PlayerHPBar>().slider3.rectTransform.localScale.x, 3);
            Assert.Equal(198f, Platformer3D.player_hp);
            Assert.True(Game.RunUntil(() => Platformer3D.Dead, 900), "never died, hp " + Platformer3D.player_hp);
            Input.SetKey(KeyCode.RightArrow, false);
            Assert.Equal(0f, Platformer3D.player_hp);
            Assert.True(Game.RunUntil(() => MainScr.GameOverScreenObj.activeInHierarchy, 400), "no game over screen");
            Assert.False(SceneManager.GetSceneByName("ChurchA").isLoaded);
            Engine.Run(240); // the menu takes input once its fade-in is done
            // The cursor (GameOverScreen's own object) moves 64 a row and alone; the chosen option lights.
            GameOverScreen over = MainScr.GameOverScreenObj.GetComponentInChildren<GameOverScreen>();
            Assert.Equal(new[] { "(label: gameover)", "Continue", "Return to Title", "Quit" }, over.textObj.Select(t => t.text));   // the strings file's
            Vector3 menuAt = over.textObj[1].transform.parent.localPosition;
            Game.Press(KeyCode.DownArrow, 2, 30);
            Assert.Equal(-64f, over.transform.localPosition.y, 1);
            Assert.Equal(menuAt, over.textObj[1].transform.parent.localPosition);
            Assert.True(over.menuSelectStates[1].GetComponent<CanvasGroup>().alpha > 0.9f && over.menuSelectStates[0].GetComponent<CanvasGroup>().alpha < 0.3f);
            Game.Press(KeyCode.UpArrow, 2, 30);
            Game.Press(KeyCode.A);
            Assert.True(Game.RunUntil(() => SceneManager.GetSceneByName("ChurchA").isLoaded && DebugMapSelector.loaded && !DebugMapSelector.loading, 600), "no retry " + Errors());
            Assert.False(MainScr.GameOverScreenObj.activeInHierarchy);
            Assert.False(Platformer3D.Dead);
            Assert.Equal(300f, Platformer3D.player_hp);
            Assert.NotNull(Slug);
            Assert.True(!Game.Exceptions().Any(), Errors());
        }

        [Fact]
        public void AnEnemySpikeHitboxHurtsTheSlugItTouchesAndStays()
        {
            Game.NewGame();
            SlugBehaviour slug = Slug;
            GameObject prefab = Engine.CreatePrefab("Spike");
            prefab.AddComponent<BoxCollider>().isTrigger = true;
            PlayerDamage spike = prefab.AddComponent<PlayerDamage>();
            spike.specialProperty = PlayerDamage.Property.EnemySpike;
            spike.last_active_frame = 5;
            spike.death_frame = 5;
            spike = Object.Instantiate(spike, slug.transform.position, Quaternion.identity);
            Engine.Run(20);
            Assert.True(slug.hp < 40f, Errors());
            Assert.True(spike != null && spike.active);     // a spike is neither switched off nor destroyed
            Assert.True(!Game.Exceptions().Any(), Errors());
        }

        /// <summary>From a new game: kill the slug, take the gate past it to Harina's arena and walk in
        /// until she wakes. Returns her; the arena door is closed behind the player.</summary>
        static HarinaBehaviour EnterHarinaArena(out GameObject door)
        {
            Game.NewGame();
            WalkRightTo(19.5f);
            SlugBehaviour slug = Slug;
            Assert.True(AttackUntil(() => slug == null));
            WalkRightTo(23.3f);
            Game.Press(KeyCode.UpArrow, 2, 0);
            // Confirm through the gate's text and its question (Yes is the first answer).
            for (int i = 0; i < 6 && !DebugMapSelector.loading; i++) Game.Press(KeyCode.A, 2, 60);
            Assert.True(Game.RunUntil(() => SceneManager.GetSceneByName("CellarE").isLoaded && DebugMapSelector.loaded && !DebugMapSelector.loading, 900), "the arena never loaded");
            Assert.Equal("CellarE", MainScr.currentMapArea.room); // its own map line
            Engine.Run(20);
            door = Object.FindObjectOfType<ArenaTrigger>().Doors[0];
            Assert.False(door.activeSelf);
            WalkRightTo(6f);
            Assert.True(Game.RunUntil(() => BossHPBarScr.active, 600), "the boss never woke");
            return Object.FindObjectOfType<HarinaBehaviour>();
        }

        /// <summary>Walks to Harina and attacks until she is dead.</summary>
        static void FightHarina(HarinaBehaviour harina)
        {
            for (int i = 0; i < 400 && !harina.dead; i++)
            {
                float dx = harina.transform.position.x - Game.Player.transform.position.x;
                if (Mathf.Abs(dx) > 1.2f) Game.Press(dx > 0 ? KeyCode.RightArrow : KeyCode.LeftArrow, 4, 0);
                else Game.Press(KeyCode.S, 2, 10);
            }
            Assert.True(harina.dead, "hp " + harina.hp + " player " + Platformer3D.player_hp);
        }

        [Fact]
        public void HarinaInHerArenaShowsHerBarDiesSetsHerFlagDropsHerItemAndHerInkLevelsUp()
        {
            HarinaBehaviour harina = EnterHarinaArena(out GameObject door);
            Assert.True(door.activeSelf);
            Assert.Same(harina, BossHPBarScr.BossEnemyComponent);
            Assert.Equal("boss_10", BossNamesScr.bossname);
            FightHarina(harina);
            Assert.True(harina.phase2Threshold);
            Assert.False(BossHPBarScr.active);
            Assert.True(Game.RunUntil(() => harina == null, 900));
            Assert.Equal(1, GameData.current.MomoEvent[58]);
            Assert.True(GameData.inventory.HasItem(GameData.itemDatabase.GetItem("harina").itemDef), "no drop; player hp " + Platformer3D.player_hp);
            Assert.Equal("boss_dead02", BossDefeatedMsg.msg);
            Assert.False(door.activeSelf);
            Assert.True(GameObject.Find("WarpGate").activeInHierarchy);
            // 20 + 2000 ink: levels 5 to 9 cost 250 + 360 + 490 + 640, leaving 280 of 810.
            Assert.Equal(9, Platformer3D.player_level);
            Assert.Equal(280, Platformer3D.player_money);
            Assert.Equal(340f, Platformer3D.player_maxhp);
            Assert.True(!Game.Exceptions().Any(), Errors());
        }

        [Fact]
        public void HarinasAttacksHurtThePlayerAndAHitFightLosesHerDrop()
        {
            HarinaBehaviour harina = EnterHarinaArena(out GameObject door);
            // Left alone she attacks: blocks fall on the player, lasers and shots cross the arena.
            Assert.True(Game.RunUntil(() => Platformer3D.player_hp < 300f, 900), "her attacks never landed " + Errors());
            Assert.False(harina.BossDropItem);
            // Walking into her body hurts by contact: a third of max hp (the full hp is given back each frame).
            Assert.True(Game.RunUntil(() =>
            {
                bool contact = Platformer3D.player_hp == 198f;
                Platformer3D.player_hp = 300f;
                float dx = harina.transform.position.x - Game.Player.transform.position.x;
                Input.SetKey(KeyCode.RightArrow, dx > 0.2f);
                Input.SetKey(KeyCode.LeftArrow, dx < -0.2f);
                return contact;
            }, 900), "her body never hurt");
            Input.SetKey(KeyCode.RightArrow, false);
            Input.SetKey(KeyCode.LeftArrow, false);
            FightHarina(harina);
            Assert.True(Game.RunUntil(() => harina == null, 900));
            Assert.Equal(1, GameData.current.MomoEvent[58]);
            Assert.False(GameData.inventory.HasItem(GameData.itemDatabase.GetItem("harina").itemDef));
            Assert.True(!Game.Exceptions().Any(), Errors());
        }
    }
}
