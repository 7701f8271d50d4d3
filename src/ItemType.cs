/// <summary>
/// What an item is: Active and Passive items are equipped in their own slots, Key items are only
/// listed, Normal is the definition default and None answers an empty inventory slot.
/// </summary>
public enum ItemType
{
    Active,
    Key,
    None,
    Normal,
    Passive,
    Weapon
}
