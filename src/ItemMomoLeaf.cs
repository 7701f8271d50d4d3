/*
 * Declares an equippable key item carrying special ID 10 and charge attack ID 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemMomoLeaf : ItemDefinition
{
    public ItemMomoLeaf()
    {
        itemType = ItemType.Key;
        equippable = true;
        specialID = 10;
        chargeAttackID = 1;
    }
}
