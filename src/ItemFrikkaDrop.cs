/*
 * Passive item with a name, an empty description and no attributes or behaviour.
 */
using UnityEngine;

public class ItemFrikkaDrop : ItemDefinition
{
    public ItemFrikkaDrop()
    {
        name = "Frikka drop";
        description = string.Empty;
        itemType = ItemType.Passive;
    }
}
