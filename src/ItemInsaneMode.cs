/*
 * Passive item with a name and an empty description, and no attributes or behaviour.
 */
using UnityEngine;

public class ItemInsaneMode : ItemDefinition
{
    public ItemInsaneMode()
    {
        name = "1hko mode";
        description = string.Empty;
        itemType = ItemType.Passive;
    }
}
