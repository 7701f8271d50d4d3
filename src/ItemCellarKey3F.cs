/*
 * Declares a key-type inventory item; nothing happens on use here.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemCellarKey3F : ItemDefinition
{
    public ItemCellarKey3F()
    {
        itemType = ItemType.Key;
    }
}
