/*
 * Passive item, mesh index 5, whose only effects are attributes: ReduceDamage 0.2 and
 * InvFrameBonus 120.
 */
using UnityEngine;

public class ItemDefenseUp : ItemDefinition
{
    public ItemDefenseUp()
    {
        name = "Defense Up";
        description = "Decreases incoming damage by 50% and increases invisibility frame by 2 second.";
        itemType = ItemType.Passive;
        meshIndex = 5;
        attributes.Add(ItemAttribute.ReduceDamage, 0.2f);
        attributes.Add(ItemAttribute.InvFrameBonus, 120f);
    }
}
