/*
 * Passive item that, on each hit, spawns the player's attack prefab at index 11 at the enemy's
 * position raised by its EffectOffset.y, marks it with ignoreHitEvent and applies damage modifiers
 * to it.
 */
using UnityEngine;

public class ItemAOEHit : ItemDefinition
{
    public ItemAOEHit()
    {
        name = "Warmth";
        description = "Creates an AOE player attack whenever you hit an enemy";
        itemType = ItemType.Passive;
    }

    public override void OnHit(CommonEnemy e, PlayerDamage pd)
    {
        Platformer3D player = MainScr.PlayerObj.GetComponent<Platformer3D>();
        GameObject obj = GameObject.Instantiate(player.attack_prefab[11]);
        PlayerDamage pd1 = obj.GetComponent<PlayerDamage>();
        pd1.ignoreHitEvent = true;
        obj.transform.position = new Vector3(e.transform.position.x, e.transform.position.y + e.EffectOffset.y, e.transform.position.z);
        obj.GetComponent<PlayerDamage>().ApplyDamageMods();
    }
}
