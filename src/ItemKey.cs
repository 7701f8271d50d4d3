/*
 * A Key-type definition built from a name key, description key and icon.
 */
using UnityEngine;

public class ItemKey : ItemDefinition {
    public ItemKey (string n, string d, Sprite g) : base (n, d, g) {
        itemType = ItemType.Key;
    }
}
