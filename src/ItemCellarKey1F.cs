/*
 * Declares a key-type inventory item; it defines no use behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemCellarKey1F : ItemDefinition
{
    public ItemCellarKey1F()
    {
        itemType = ItemType.Key;
    }
}
