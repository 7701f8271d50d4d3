/*
 * Declares an equippable key item carrying special ID 11 and charge attack ID 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemFennel : ItemDefinition
{
    public ItemFennel()
    {
        itemType = ItemType.Key;
        equippable = true;
        specialID = 11;
        chargeAttackID = 1;
    }
}
