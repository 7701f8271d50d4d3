/*
 * Passive item, mesh index 8, that on each hit spawns attack prefab 15 at the enemy's effect
 * height with ignoreHitEvent set; unlike ItemAOEHit, it does not call ApplyDamageMods.
 */
using UnityEngine;

public class ItemLis1Drop : ItemDefinition
{
    public ItemLis1Drop()
    {
        name = "Lis1";
        description = "Creates an AOE player attack whenever you hit an enemy";
        itemType = ItemType.Passive;
        meshIndex = 8;
    }

    public override void OnHit(CommonEnemy e, PlayerDamage pd)
    {
        Platformer3D player = MainScr.PlayerObj.GetComponent<Platformer3D>();
        GameObject obj = GameObject.Instantiate(player.attack_prefab[15]);
        PlayerDamage pd1 = obj.GetComponent<PlayerDamage>();
        pd1.ignoreHitEvent = true;
        obj.transform.position = new Vector3(e.transform.position.x, e.transform.position.y + e.EffectOffset.y, e.transform.position.z);
    }
}
