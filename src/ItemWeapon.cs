/*
 * An equippable Weapon-type definition built from name, description and icon.
 */
using UnityEngine;

public class ItemWeapon : ItemDefinition {
    public ItemWeapon (string n, string d, Sprite g) : base (n, d, g) {
        itemType = ItemType.Weapon;
        equippable = true;
    }
}
