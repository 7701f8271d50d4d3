using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The status-effect zones ChurchA's ledge holds, up the ladder: poison at x 28, silence at x 30.</summary>
    public class StatusEffectTests
    {
        [Fact]
        public void PoisonBuildsUpInItsZoneTicksFourPercentOfMaxHpASecondAndEnds()
        {
            Game.NewGame();
            ControlAndMenuTests.ClimbOntoTheLedge();
            ItemTests.WalkTo(28f);

            // No effect before the build-up reaches the threshold (1 s in the zone).
            Assert.False(Platformer3D.HasStatusEffect(StatusEffectType.POISON));
            Assert.True(Game.RunUntil(() => Platformer3D.HasStatusEffect(StatusEffectType.POISON), 120));
            ItemTests.WalkTo(26f);
            float hp = Platformer3D.player_hp;
            Assert.True(Game.RunUntil(() => !Platformer3D.HasStatusEffect(StatusEffectType.POISON), 400));
            // 2.5 s of poison after leaving: a tick each whole second, 12 HP (4% of 300) each.
            Assert.Equal(hp - 24f, Platformer3D.player_hp);
            Engine.Run(120);
            Assert.Equal(hp - 24f, Platformer3D.player_hp);
        }

        [Fact]
        public void SilenceCaughtInItsZoneRefusesItemsUntilItWearsOff()
        {
            Game.NewGame();
            ControlAndMenuTests.ClimbOntoTheLedge();
            ItemTests.WalkTo(30f);             // through the poison zone, too quickly to build it up
            Assert.True(Game.RunUntil(() => Platformer3D.HasStatusEffect(StatusEffectType.SILENCE), 120));
            Assert.False(Platformer3D.HasStatusEffect(StatusEffectType.POISON));
            Item bellflower = GameData.inventory.GetActiveEquip(0);
            Game.Press(KeyCode.D, 2, 40);
            Assert.Equal(5, bellflower.Count);
            ItemTests.WalkTo(26f);
            Assert.True(Platformer3D.HasStatusEffect(StatusEffectType.SILENCE));
            Assert.True(Game.RunUntil(() => !Platformer3D.HasStatusEffect(StatusEffectType.SILENCE), 300));
            Game.Press(KeyCode.D, 2, 40);
            Assert.Equal(4, bellflower.Count);
            Assert.Empty(Game.Exceptions());
        }
    }
}
