/*
 * A Key-type definition with all other fields at their defaults.
 */
using UnityEngine;

public class ItemChurchKey2 : ItemDefinition {
    public ItemChurchKey2 () {
        itemType = ItemType.Key;
    }
}
