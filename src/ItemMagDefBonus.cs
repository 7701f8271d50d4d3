/*
 * Passive item, mesh index 4, holding a single MagDefenseUp attribute of 0.9.
 */
using UnityEngine;

public class ItemMagDefBonus : ItemDefinition
{
    public ItemMagDefBonus()
    {
        name = "ItemMagDefBonus";
        description = "Increases magic defense ONLY";
        itemType = ItemType.Passive;
        meshIndex = 4;
        attributes.Add(ItemAttribute.MagDefenseUp, 0.9f);
    }
}
