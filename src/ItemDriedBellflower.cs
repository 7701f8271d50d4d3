/*
 * Passive item with a name, an empty description and no attributes or behaviour.
 */
using UnityEngine;

public class ItemDriedBellflower : ItemDefinition
{
    public ItemDriedBellflower()
    {
        name = "poison heal";
        description = string.Empty;
        itemType = ItemType.Passive;
    }
}
