/*
 * Passive item holding only a SpeedUp attribute of 2.
 */
using UnityEngine;

/// <summary>
/// haha, speed
/// </summary>
public class ItemSonicSpeed : ItemDefinition
{
    public ItemSonicSpeed()
    {
        name = "Sonic Speed";
        description = "Moving speed increased by 2 times";
        itemType = ItemType.Passive;
        attributes.Add(ItemAttribute.SpeedUp, 2f);
    }
}
