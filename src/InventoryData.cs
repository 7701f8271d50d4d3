/// <summary>
/// Holds a saveable snapshot of an Inventory. The constructor copies each carried item and each
/// active and passive slot into ItemData entries holding database id, count and max count. Empty
/// positions get id -1 with zero counts. Inventory.LoadData reads the same arrays back.
/// </summary>
public class InventoryData {
    public ItemData[] inventory;
    public ItemData[] active;
    public ItemData[] passive;

    public int selected_active;

    public InventoryData () {

    }

    public InventoryData (Inventory inv) {
        inventory = new ItemData[inv.Count];
        active = new ItemData[inv.activeSlots];
        passive = new ItemData[inv.passiveSlots];
        selected_active = inv.GetSelectedActiveSlot();
        // Fields are assigned directly on array elements, which relies on ItemData being a value
        // type; selected_active is copied as-is.
        for (int i = 0; i < inventory.Length; i++) {
            if (inv.GetItem(i) != null) {
                inventory[i].id = GameData.itemDatabase.GetItemID(inv.GetItem(i).itemDef);
                inventory[i].count = inv.GetItem(i).Count;
                inventory[i].maxCount = inv.GetItem(i).MaxCount;
            }
            else {
                inventory[i].id = -1;
                inventory[i].count = 0;
                inventory[i].maxCount = 0;
            }
        }
        for (int i = 0; i < active.Length; i++) {
            if (inv.GetActiveEquip(i) != null) {
                active[i].id = GameData.itemDatabase.GetItemID(inv.GetActiveEquip(i).itemDef);
                active[i].count = inv.GetActiveEquip(i).Count;
                active[i].maxCount = inv.GetActiveEquip(i).MaxCount;
            }
            else {
                // Id -1 marks an empty slot; LoadData checks for it to leave that slot empty.
                active[i].id = -1;
                active[i].count = 0;
                active[i].maxCount = 0;
            }
        }
        for (int i = 0; i < passive.Length; i++) {
            if (inv.GetPassiveEquip(i) != null) {
                passive[i].id = GameData.itemDatabase.GetItemID(inv.GetPassiveEquip(i).itemDef);
                passive[i].count = inv.GetPassiveEquip(i).Count;
                passive[i].maxCount = inv.GetPassiveEquip(i).MaxCount;
            }
            else {
                passive[i].id = -1;
                passive[i].count = 0;
                passive[i].maxCount = 0;
            }
        }
    }
}
