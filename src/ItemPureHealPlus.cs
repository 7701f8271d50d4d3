/*
 * Passive item with a name, an empty description and no attributes or behaviour.
 */
using UnityEngine;

public class ItemPureHealPlus : ItemDefinition
{
    public ItemPureHealPlus()
    {
        name = "more heal";
        description = string.Empty;
        itemType = ItemType.Passive;
    }
}
