using UnityEngine;
using Xunit;

namespace Tests
{
    public class StatusEffectTests
    {
        [Fact]
        public void PoisonBuildsUpInItsZoneTicksFourPercentOfMaxHpASecondAndEnds()
        {
            Game.NewGame();
            Vector3 at = MainScr.PlayerObj.transform.position;
            var zone = new GameObject("PoisonZone", typeof(BoxCollider));
            zone.transform.position = at;
            BoxCollider box = zone.GetComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(2f, 3f, 4f);
            TriggerStatusEffect trigger = zone.AddComponent<TriggerStatusEffect>();
            trigger.type = StatusEffectType.POISON;
            trigger.duration = 2.5f;

            // No effect before the build-up reaches the threshold (1 s in the zone).
            Engine.Run(30);
            Assert.False(Platformer3D.HasStatusEffect(StatusEffectType.POISON));
            Assert.True(Game.RunUntil(() => Platformer3D.HasStatusEffect(StatusEffectType.POISON), 120));
            Object.Destroy(zone);
            Engine.Run(1);
            float hp = Platformer3D.player_hp;
            Assert.True(Game.RunUntil(() => !Platformer3D.HasStatusEffect(StatusEffectType.POISON), 400));
            // 2.5 s of poison: a tick each whole second, 12 HP (4% of 300) each.
            Assert.Equal(hp - 24f, Platformer3D.player_hp);
            Engine.Run(120);
            Assert.Equal(hp - 24f, Platformer3D.player_hp);
        }
    }
}
