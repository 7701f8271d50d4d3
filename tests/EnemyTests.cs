using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// Every enemy and boss behaviour, placed beside the player in the first area behind an arena
    /// trigger, runs its states against the player, who walks up to it and attacks, without a throw.
    /// </summary>
    public class EnemyTests
    {
        public static IEnumerable<object[]> Behaviours()
        {
            return typeof(CommonEnemy).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(CommonEnemy)) && !t.IsAbstract).OrderBy(t => t.Name).Select(t => new object[] { t.Name });
        }

        [Theory]
        [MemberData(nameof(Behaviours))]
        public void EachBehaviourRunsItsFramesAgainstThePlayerWithoutAThrow(string behaviour)
        {
            Game.NewGame();
            UnityEngine.Random.InitState(behaviour.Length); // the patterns the bosses roll repeat run to run
            Vector3 at = Game.Player.transform.position;
            CommonEnemy e = global::Player.Scenes.Enemy(typeof(CommonEnemy).Assembly.GetType(behaviour), at + new Vector3(3f, 0f, 0f), at);
            for (int i = 0; i < 900; i++)
            {
                Platformer3D.player_hp = Platformer3D.player_maxhp;
                float dx = e != null ? e.transform.position.x - Game.Player.transform.position.x : 0f;
                Input.SetKey(KeyCode.RightArrow, dx > 1.2f);
                Input.SetKey(KeyCode.LeftArrow, dx < -1.2f);
                Input.SetKey(KeyCode.S, i % 12 < 2);
                Engine.Step();
            }
            Input.SetKey(KeyCode.S, false);
            Assert.True(!Game.Exceptions().Any(), string.Join("\n", Game.Exceptions().Distinct().Take(3)));
        }

        [Fact]
        public void DevoirsDlcIntroPutsItsOwnHealthOnTheBossBar()
        {
            Game.NewGame();
            Vector3 at = Game.Player.transform.position;
            DevoirDLCBehaviour devoir = (DevoirDLCBehaviour)global::Player.Scenes.Enemy(typeof(DevoirDLCBehaviour), at + new Vector3(3f, 0f, 0f), at);
            devoir.pattern = 0;
            Assert.True(Game.RunUntil(() => BossHPBarScr.active, 600), "the intro never showed the bar");
            Assert.Same(devoir, BossHPBarScr.BossEnemyComponent);
            Assert.Equal("boss_03", BossNamesScr.bossname);
        }
    }
}
