/*
 * Passive item whose one-argument OnHit sets the hit enemy's hp to 0.
 */
using UnityEngine;

public class ItemKillingBlow : ItemDefinition
{
    public ItemKillingBlow()
    {
        name = "Killing Blow";
        description = "Makes every hit a killing blow";
        itemType = ItemType.Passive;
    }

    public override void OnHit(CommonEnemy e)
    {
        e.hp = 0f;
    }
}
