/*
 * Passive item whose OnHit override is empty, so it adds no behaviour to hits.
 */
using UnityEngine;

public class ItemCrescentSlash : ItemDefinition
{
    public ItemCrescentSlash()
    {
        name = "Crescent Slashl";
        description = "Creates a projectile attack whenever the player attacks";
        itemType = ItemType.Passive;
    }

    public override void OnHit(CommonEnemy e, PlayerDamage pd)
    {
    }
}
