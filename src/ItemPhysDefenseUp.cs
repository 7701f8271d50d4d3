/*
 * Passive item, mesh index 4, holding only a ReduceDamage attribute of 0.05.
 */
using UnityEngine;

public class ItemPhysDefenseUp : ItemDefinition
{
    public ItemPhysDefenseUp()
    {
        name = "Phys Defense Up";
        description = "Decreases incoming damage by 20%.";
        itemType = ItemType.Passive;
        meshIndex = 4;
        attributes.Add(ItemAttribute.ReduceDamage, 0.05f);
    }
}
