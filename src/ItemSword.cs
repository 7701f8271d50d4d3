/*
 * Declares an equippable key item with special ID 0 and charge attack ID 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemSword : ItemDefinition
{
    public ItemSword()
    {
        itemType = ItemType.Key;
        equippable = true;
        specialID = 0;
        chargeAttackID = 0;
    }
}
