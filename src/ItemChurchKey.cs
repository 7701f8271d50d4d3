/*
 * A Key-type definition with all other fields at their defaults.
 */
using UnityEngine;

public class ItemChurchKey : ItemDefinition {
    public ItemChurchKey () {
        itemType = ItemType.Key;
    }
}
