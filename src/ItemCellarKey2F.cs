/*
 * Declares a key-type inventory item with no use behaviour here.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemCellarKey2F : ItemDefinition
{
    public ItemCellarKey2F()
    {
        itemType = ItemType.Key;
    }
}
