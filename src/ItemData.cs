/// <summary>
/// One inventory slot as saved: the item database id (-1 for an empty slot), the count and the
/// max count. A value type, since InventoryData writes the array elements in place.
/// </summary>
[System.Serializable]
public struct ItemData
{
    public int id;
    public int count;
    public int maxCount;
}
