/*
 * Declares a key-type inventory item, defining no use behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemCellarKey5F : ItemDefinition
{
    public ItemCellarKey5F()
    {
        itemType = ItemType.Key;
    }
}
