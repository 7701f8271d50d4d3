/*
 * Declares a key-type inventory item; it defines no use behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemDash : ItemDefinition
{
    public ItemDash()
    {
        itemType = ItemType.Key;
    }
}
