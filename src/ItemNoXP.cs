/*
 * Passive item holding only a NoXPGain attribute set to 1.
 */
using UnityEngine;

public class ItemNoXP : ItemDefinition
{
    public ItemNoXP()
    {
        name = "No XP";
        description = "u no get xp";
        itemType = ItemType.Passive;
        attributes.Add(ItemAttribute.NoXPGain, 1f);
    }
}
