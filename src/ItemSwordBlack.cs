/*
 * Declares an equippable key item carrying special ID 1 and charge attack ID 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemSwordBlack : ItemDefinition
{
    public ItemSwordBlack()
    {
        itemType = ItemType.Key;
        equippable = true;
        specialID = 1;
        chargeAttackID = 1;
    }
}
