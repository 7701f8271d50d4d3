/*
 * Passive item whose OnHit override has an empty body, so hits run no extra code from it.
 */
using UnityEngine;

public class ItemCrescentSlash2 : ItemDefinition
{
    public ItemCrescentSlash2()
    {
        name = "Crescent Slash2";
        description = "Creates a projectile attack whenever the player attacks";
        itemType = ItemType.Passive;
    }

    public override void OnHit(CommonEnemy e, PlayerDamage pd)
    {
    }
}
