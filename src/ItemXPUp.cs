/*
 * Passive item with a name and description and no attributes or behaviour.
 */
using UnityEngine;

public class ItemXPUp : ItemDefinition
{
    public ItemXPUp()
    {
        name = "XP Up";
        description = "makes u kills more experiens";
        itemType = ItemType.Passive;
    }
}
