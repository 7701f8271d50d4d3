/*
 * A Key-type definition with all other fields at their defaults.
 */
using UnityEngine;

public class ItemRoyalRemains : ItemDefinition {
    public ItemRoyalRemains () {
        itemType = ItemType.Key;
    }
}
