/*
 * Declares an equippable key item with special ID 3 and charge attack ID 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemLadle : ItemDefinition
{
    public ItemLadle()
    {
        itemType = ItemType.Key;
        equippable = true;
        specialID = 3;
        chargeAttackID = 0;
    }
}
