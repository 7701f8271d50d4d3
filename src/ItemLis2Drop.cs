/*
 * Passive item whose OnHit only looks up the player's Platformer3D component and changes nothing.
 */
using UnityEngine;

public class ItemLis2Drop : ItemDefinition
{
    public ItemLis2Drop()
    {
        name = "Lis2";
        description = "inflcts 20-30% more stun on enemies.";
        itemType = ItemType.Passive;
    }

    public override void OnHit(CommonEnemy e, PlayerDamage pd)
    {
        Platformer3D player = MainScr.PlayerObj.GetComponent<Platformer3D>();
    }
}
