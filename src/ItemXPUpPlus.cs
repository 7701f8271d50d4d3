/*
 * Passive item with a name and description and no attributes or behaviour.
 */
using UnityEngine;

public class ItemXPUpPlus : ItemDefinition
{
    public ItemXPUpPlus()
    {
        name = "XP Up PLUS";
        description = "makes u kills 100x more experiens";
        itemType = ItemType.Passive;
    }
}
