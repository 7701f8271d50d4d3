/*
 * Passive item carrying only a HyperArmor attribute whose value is 0.
 */
using UnityEngine;

public class ItemHyperArmor : ItemDefinition
{
    public ItemHyperArmor()
    {
        name = "Hyper Armor";
        description = "Armor that makes you hyper.";
        itemType = ItemType.Passive;
        attributes.Add(ItemAttribute.HyperArmor, 0f);
    }
}
