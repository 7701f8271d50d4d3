/*
 * Declares an equippable key item carrying special ID 2 and charge attack ID 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemSwordDevoir : ItemDefinition
{
    public ItemSwordDevoir()
    {
        itemType = ItemType.Key;
        equippable = true;
        specialID = 2;
        chargeAttackID = 0;
    }
}
