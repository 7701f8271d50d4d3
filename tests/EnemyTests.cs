using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// Every enemy and boss behaviour, placed beside the player in the first area behind an arena
    /// trigger, runs its states against the player, who waits, walks up to it and lets it attack
    /// (its contact harmless), then attacks, without a throw.
    /// </summary>
    public class EnemyTests
    {
        public static IEnumerable<object[]> Behaviours()
        {
            return typeof(CommonEnemy).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(CommonEnemy)) && !t.IsAbstract).OrderBy(t => t.Name).Select(t => new object[] { t.Name });
        }

        [Theory]
        [MemberData(nameof(Behaviours))]
        public void EachBehavioursAttacksHurtThePlayerAndRecurThenItFightsWithoutAThrow(string behaviour)
        {
            Game.NewGame();
            UnityEngine.Random.InitState(behaviour.Length); // the patterns the bosses roll repeat run to run
            Vector3 at = Game.Player.transform.position;
            var boxes = new HashSet<EnemyDamage>(Object.FindObjectsOfType<EnemyDamage>());
            CommonEnemy e = global::Player.Scenes.Enemy(typeof(CommonEnemy).Assembly.GetType(behaviour), at + new Vector3(3f, 0f, 0f), at);
            boxes.UnionWith(e.GetComponentsInChildren<EnemyDamage>(true));
            e.collisionDmg.AttackDmg = -1; // contact hurts no more, so what hurts is an attack
            int hurts = 0, attacks = 0, lastBox = -1000;
            float near = behaviour == "FrogBowBehaviour" ? 5f : 1.2f; // the archer backs away from a player within 4 units, shoots from further
            for (int i = 0; i < 1800; i++)
            {
                Platformer3D.player_hp = Platformer3D.player_maxhp;
                float dx = e != null ? e.transform.position.x - Game.Player.transform.position.x : 0f;
                Input.SetKey(KeyCode.RightArrow, dx > near && i > 240); // it waits in the arena trigger until the enemy wakes
                Input.SetKey(KeyCode.LeftArrow, dx < -near && i > 240 && Game.Player.transform.position.x > at.x); // not out through the room's left exit
                Input.SetKey(KeyCode.S, i >= 1200 && i % 12 < 2); // first it lets the enemy attack, then fights back
                Engine.Step();
                // An attack begins with a new attack box after a pause of half a second.
                bool fresh = false;
                foreach (EnemyDamage d in Object.FindObjectsOfType<EnemyDamage>()) fresh |= boxes.Add(d);
                if (fresh && i - lastBox > 30 && i < 1200) attacks++;
                if (fresh) lastBox = i;
                if (i < 1200 && Platformer3D.player_hp < Platformer3D.player_maxhp) hurts++;
            }
            Input.SetKey(KeyCode.S, false);
            Input.SetKey(KeyCode.RightArrow, false);
            Input.SetKey(KeyCode.LeftArrow, false);
            Assert.True(!Game.Exceptions().Any(), string.Join("\n", Game.Exceptions().Distinct().Take(3)));
            // A behaviour with attack prefabs of its own hurts the player with them and attacks again.
            if (typeof(CommonEnemy).Assembly.GetType(behaviour).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(f => f.Name.StartsWith("attack") && f.Name.Contains("prefab")))
                Assert.True(hurts > 0 && attacks > 1, "hurt by its attacks " + hurts + " times, attacks begun " + attacks);
        }

        [Theory]
        [InlineData("LustBehaviour", "RNG")]
        [InlineData("LissetteBehaviour", "LisRNG")]
        [InlineData("PoemeBehaviour", "RNG")]
        [InlineData("DevoirBehaviour", "DevoirRNG")]
        [InlineData("DevoirDLCBehaviour", "DevoirRNG")]
        [InlineData("FrikkaBehaviour", "RNG")]
        public void ABossExactlySevenUnitsFromThePlayerStillPicksItsNextPattern(string behaviour, string roll)
        {
            Game.NewGame();
            Vector3 at = Game.Player.transform.position;
            CommonEnemy e = global::Player.Scenes.Enemy(typeof(CommonEnemy).Assembly.GetType(behaviour), at + new Vector3(3f, 0f, 0f), at);
            if (e is PoemeBehaviour poeme) poeme.Phase1Check = true; // its second phase picks by distance
            Game.Player.transform.position = new Vector3(10f, at.y, at.z);
            e.transform.position = new Vector3(17f, at.y, at.z);
            FieldInfo pattern = e.GetType().GetField("pattern", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object before = pattern.GetValue(e);
            e.GetType().GetMethod(roll, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(e, null); // rerolls until the pattern differs
            Assert.NotEqual(before, pattern.GetValue(e));
        }

        [Fact]
        public void TheShieldThiefRunsTheWholeWayToThePlayerWithoutRaisingItsGuard()
        {
            Game.NewGame();
            Vector3 at = Game.Player.transform.position;
            ThiefShieldBehaviour thief = (ThiefShieldBehaviour)global::Player.Scenes.Enemy(typeof(ThiefShieldBehaviour), at + new Vector3(12f, 0f, 0f), at);
            Assert.True(Game.RunUntil(() => thief.alert && !thief.Blocking, 600), "it never ran");
            bool guarded = false;
            Assert.True(Game.RunUntil(() => { guarded |= thief.Blocking; return thief.attacking; }, 600), "it never reached the player");
            Assert.False(guarded, "it stopped on the way and raised its guard");
        }

        [Fact]
        public void DevoirsDlcIntroPutsItsOwnHealthOnTheBossBar()
        {
            Game.NewGame();
            Vector3 at = Game.Player.transform.position;
            DevoirDLCBehaviour devoir = (DevoirDLCBehaviour)global::Player.Scenes.Enemy(typeof(DevoirDLCBehaviour), at + new Vector3(3f, 0f, 0f), at);
            devoir.pattern = 0;
            Assert.True(Game.RunUntil(() => BossHPBarScr.active && BossHPBarScr.BossEnemyComponent == devoir, 600), "the intro never showed the bar"); // the bar's statics outlive an earlier test's boss
            Assert.Same(devoir, BossHPBarScr.BossEnemyComponent);
            Assert.Equal("boss_03", BossNamesScr.bossname);
        }
    }
}
