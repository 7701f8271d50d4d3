/*
 * Holds the player's carried items, the equipped active and passive slots, per-slot condition
 * flags and the charged attack charges. Carried items live in a list that is re-sorted on every
 * Add by icon name, then display name. Equipping writes a slot; unequipping hands the item back
 * through Add. Equip and unequip calls refresh the player's Platformer3D so stats and visuals
 * follow. LoadData clears everything before rebuilding it from saved InventoryData.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tracks a charged attack's remaining charges; amount starts at maxAmount and RefillItems restores
/// it, and Item.GetChargedAttackInfo finds entries by attackID.
/// </summary>
public class ChargedAttack {
    public int attackID;
    public string nameXml;
    public Sprite icon;
    public int amount, maxAmount;

    public ChargedAttack (int id, string name, int charges, Sprite spr) {
        attackID = id;
        nameXml = name;
        amount = charges;
        maxAmount = charges;
        icon = spr;
    }
}

public class Inventory {
    private List<Item> items;
    private int capacity = 20;

    public int activeSlots = 3;
    public int passiveSlots = 2;

    private Item[] equipActive;
    private Item[] equipPassive;

    public float[] actTimer;

    /// <summary>
    /// Index into equipActive of the slot in use; the slot cycling methods keep it within
    /// 0..activeSlots-1.
    /// </summary>
    public int selectedActive;

    /// <summary>
    /// Per-slot flags marking an item's condition as in effect; unequipping a flagged slot fires
    /// the item's deactivate event, and LevelTransitionEvent re-fires flagged passive items.
    /// </summary>
    public bool[] conditionActive;
    public bool[] conditionPassive;

    public List<ChargedAttack> chargedAttacks;

    
    public Inventory () {
        items = new List<Item>();
        // The slot arrays take their sizes from activeSlots and passiveSlots here, so those public
        // counts must keep these values for the slot loops to stay in range.
        equipActive = new Item[activeSlots];
        equipPassive = new Item[passiveSlots];
        actTimer = new float[passiveSlots];
        conditionActive = new bool[activeSlots];
        conditionPassive = new bool[passiveSlots];
        chargedAttacks = new List<ChargedAttack>();
        chargedAttacks.Add(new ChargedAttack(0, "itemname_chargethrust", 3, MainScr.GetItemIcon("charge_01")));
        chargedAttacks.Add(new ChargedAttack(1, "itemname_chargeslash", 1, MainScr.GetItemIcon("charge_02")));

        for (int i = 0; i < activeSlots; i++) {
            conditionActive[i] = false;
        }
        for (int i = 0; i < passiveSlots; i++) {
            conditionPassive[i] = false;
        }
    }

    /// <summary>
    /// A definition not yet held, in the list or a slot, is appended. Otherwise count raises the
    /// existing item's max and current count, and items with no positive max drop the extra.
    /// forceGive appends a separate copy instead. The list is re-sorted either way.
    /// </summary>
    public void Add (Item item, bool forceGive = false, int count = 1) {
        if (!HasItem(item.itemDef) || forceGive) items.Add(item);
        else AddMaxCount(item.itemDef, count, true);
        SortInventory();
    }

    /// <summary>
    /// Searches the carried list, then active slots, then passive slots, and returns the first item
    /// whose definition is the same object, or null.
    /// </summary>
    public Item GetItem (ItemDefinition itemDef) {
        Item itm = null;
        itm = items.Find((Item x) => {return x.itemDef == itemDef;});
        if (itm != null) return itm;
        for (int i = 0; i < activeSlots; i++) {
            itm = equipActive[i];
            if (itm != null && itm.itemDef == itemDef) return itm;
        }
        for (int i = 0; i < passiveSlots; i++) {
            itm = equipPassive[i];
            if (itm != null && itm.itemDef == itemDef) return itm;
        }
        return null;
    }

    public Item[] GetKeyItems (int sorting = 0) {
        List<Item> itms = new List<Item>();

        for (int i = 0; i < items.Count; i++) {
            if (items[i].Type == ItemType.Key) itms.Add(items[i]);
        }
        // Item 500 joins the list whenever GameData.current.MomoEvent[81] is positive.
        if (GameData.current.MomoEvent[81] > 0) itms.Add(GameData.itemDatabase.GetItem(500));

        // Swapping the arguments puts equippable keys first, then names A to Z ignoring case; e.g.
        // an equippable Zeta sorts before a plain Alpha.
        if (sorting == 1) itms.Sort((x, y) => KeyItemCompare(y, x));

        return itms.ToArray();
    }

    /// <summary>
    /// Used directly, this orders non-equippable items first and names Z to A.
    /// </summary>
    public int KeyItemCompare (Item x, Item y) {
        int i = 0;
        i += (x.CanEquip) ? 1 : 0;
        i -= (y.CanEquip) ? 1 : 0;
        if (i == 0) i = string.Compare(y.Name, x.Name, true);
        return i;
    }

    /// <summary>
    /// Matches the player's SwordID against equippable keys with a SpecialID set, returning null
    /// when there is no player, no Platformer3D or no match.
    /// </summary>
    public Item GetEquippedKeyItem () {
        if (MainScr.PlayerObj == null || MainScr.PlayerObj.GetComponent<Platformer3D>() == null) return null;

        Item[] items = GetKeyItems();
        int id = MainScr.PlayerObj.GetComponent<Platformer3D>().SwordID;
        for (int i = 0; i < items.Length; i++) {
            Item itm = items[i];
            if (itm.CanEquip && itm.SpecialID > -1 && id == itm.SpecialID) return itm;
        }
        return null;
    }

    public bool HasItem (ItemDefinition itemDef) {
        return GetItem(itemDef) != null;
    }

    /// <summary>
    /// Only affects held items whose max is above 0; with addCount the current count rises too, and
    /// Item.AddCount caps it at the new max.
    /// </summary>
    public void AddMaxCount (ItemDefinition itemDef, int amount, bool addCount = false) {
        Item itm = null;
        itm = GetItem(itemDef);
        if (itm != null && itm.MaxCount > 0) {
            itm.AddMaxCount(amount);
            if (addCount) itm.AddCount(amount);
        }
    }

    public Item Get (int index) {
        if (index >= 0 && index < items.Count) return items[index];
        else return null;
    }

    public Item GetItem (int index) {
        return Get(index);
    }

    /// <summary>
    /// index counts only Active and Passive items in list order; e.g. for [Key, Active, Passive],
    /// index 1 returns the Passive item, and out of range gives null.
    /// </summary>
    public Item GetEquippableItem (int index) {
        int intr = 0;
        for (int i = 0; i < items.Count; i++) {
			if (items[i].Type == ItemType.Active || items[i].Type == ItemType.Passive) {
                if (index == intr) return items[i];
                else intr += 1;
            }
        }
        return null;
    }

    public Item GetActiveItem (int index) {
        int intr = 0;
        for (int i = 0; i < items.Count; i++) {
			if (items[i].Type == ItemType.Active) {
                if (index == intr) return items[i];
                else intr += 1;
            }
        }
        return null;
    }

    public Item GetPassiveItem (int index) {
        int intr = 0;
        for (int i = 0; i < items.Count; i++) {
			if (items[i].Type == ItemType.Passive) {
                if (index == intr) return items[i];
                else intr += 1;
            }
        }
        return null;
    }

    public void Remove (int index) {
        if (index >= 0 && index < items.Count) items.RemoveAt(index);
    }

    public void Remove (Item item) {
        if (item != null) items.Remove(item);
    }

    public void Remove (ItemDefinition itemDef) {
        for (int i = 0; i < items.Count; i++) {
            if (items[i].itemDef == itemDef) {
                items.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Clears slots and condition flags without firing deactivate or unequip events, and needs a
    /// live PlayerObj for the display refresh.
    /// </summary>
    public void RemoveAll () {
        for (int i = 0; i < activeSlots; i++) {
            equipActive[i] = null;
            conditionActive[i] = false;
        }
        for (int i = 0; i < passiveSlots; i++) {
            equipPassive[i] = null;
            conditionPassive[i] = false;
        }
        items.Clear();
        MainScr.PlayerObj.GetComponent<Platformer3D>().UpdateEquipDisplay();
    }

    /// <summary>
    /// Carried entries go through Add before any slot is filled, so a repeated definition raises
    /// the first copy's max and count by one instead of adding a second item. Slot entries with id
    /// -1, or beyond the saved arrays, leave the slot empty. selected_active is restored without a
    /// range check.
    /// </summary>
    public void LoadData (InventoryData invData) {
        RemoveAll();
        for (int i = 0; i < invData.inventory.Length; i++) {
            Item itm = GameData.itemDatabase.GetItem(invData.inventory[i].id);
            itm.Count = invData.inventory[i].count;
            itm.SetMaxCount(invData.inventory[i].maxCount);
            Add(itm);
        }
        for (int i = 0; i < activeSlots; i++) {
            if (i < invData.active.Length && invData.active[i].id != -1) {
                Item itm = GameData.itemDatabase.GetItem(invData.active[i].id);
                itm.Count = invData.active[i].count;
                itm.SetMaxCount(invData.active[i].maxCount);
                equipActive[i] = itm;
            }
        }
        for (int i = 0; i < passiveSlots; i++) {
            if (i < invData.passive.Length && invData.passive[i].id != -1) {
                Item itm = GameData.itemDatabase.GetItem(invData.passive[i].id);
                itm.Count = invData.passive[i].count;
                itm.SetMaxCount(invData.passive[i].maxCount);
                equipPassive[i] = itm;
            }
        }
        selectedActive = invData.selected_active;
    }

    public bool IsEmpty () {
        return (items.Count == 0);
    }

    public void SortInventory () {
        items.Sort((a, b) => IncenseCompare(a, b));
    }

    /// <summary>
    /// Items without an icon sort first; e.g. hasX 1 and hasY 0 gives 1. When both have icons, the
    /// sprites' ToString text decides; ties fall back to display name, all ignoring case.
    /// </summary>
    public int IncenseCompare (Item x, Item y) {
        int hasX = (x.Icon != null) ? 1 : 0;
        int hasY = (y.Icon != null) ? 1 : 0;
        int i = hasX - hasY;
        if (hasX + hasY == 2) {
            i = string.Compare(x.Icon.ToString(), y.Icon.ToString(), true);
        }
        if (i == 0) i = string.Compare(x.Name, y.Name, true);
        return i;
    }

    public string GetName (int index) {
        Item itm = Get(index);
        if (itm != null) return itm.Name;
        else return string.Empty;
    }

    public string GetDescription (int index) {
        Item itm = Get(index);
        if (itm != null) return itm.Description;
        else return string.Empty;
    }

    public ItemType GetType (int index) {
        Item itm = Get(index);
        if (itm != null) return itm.Type;
        else return ItemType.None;
    }

    public int Count {
        get {
            return items.Count;
        }
    }

    public int EquippableCount {
        get {
            int i = 0;
            for (int j = 0; j < items.Count; j++) {
                if (items[j].Type == ItemType.Active || items[j].Type == ItemType.Passive) i += 1;
            }
            return i;
        }
    }

    public Item GetActiveEquip (int slot) {
        if (slot >= 0 && slot < activeSlots) return equipActive[slot];
        else return null;
    }

    public Item GetPassiveEquip (int slot) {
        if (slot >= 0 && slot < passiveSlots) return equipPassive[slot];
        else return null;
    }

    /// <summary>
    /// The bounds check guards only the array write; the flag reset, Equip call and selection
    /// update run anyway, so slot must be in range. If the selected slot is empty, selection moves
    /// to this slot.
    /// </summary>
    public void EquipActive (Item item, int slot) {
        if (slot >= 0 && slot < activeSlots) {
            equipActive[slot] = item;
        }
        conditionActive[slot] = false;
        item.Equip();
		if (equipActive[selectedActive] == null) selectedActive = slot;
        MainScr.PlayerObj.GetComponent<Platformer3D>().UpdateAttributes();
        MainScr.PlayerObj.GetComponent<Platformer3D>().UpdateEquipDisplay();
    }

    public void EquipPassive (Item item, int slot) {
        if (slot >= 0 && slot < passiveSlots) {
            equipPassive[slot] = item;
            actTimer[slot] = 0f;
        }
        conditionPassive[slot] = false;
        item.Equip();
        MainScr.PlayerObj.GetComponent<Platformer3D>().UpdateAttributes();
        MainScr.PlayerObj.GetComponent<Platformer3D>().UpdateEquipDisplay();
    }

    /// <summary>
    /// The deactivate event fires before the item returns to the list and its Unequip runs. With
    /// switchToNextActiveSlot, selection moves to the next filled slot, or to 0 when none is
    /// filled.
    /// </summary>
    public void UnequipActive (int slot, bool switchToNextActiveSlot = true) {
        Item itm = null;
        if (slot >= 0 && slot < activeSlots) {
            itm = equipActive[slot];
            equipActive[slot] = null;
        }
        if (conditionActive[slot]) {
            if (itm != null) itm.ConditionDeactivateEvent();
            conditionActive[slot] = false;
        }
        if (itm != null) {
            Add(itm);
            itm.Unequip();
        }
        if (switchToNextActiveSlot) NextActiveSlot();
        MainScr.PlayerObj.GetComponent<Platformer3D>().UpdateEquipDisplay();
    }

    public void UnequipPassive (int slot) {
        Item itm = null;
        if (slot >= 0 && slot < passiveSlots) {
            itm = equipPassive[slot];
            equipPassive[slot] = null;
            actTimer[slot] = 0f;
        }
        if (conditionPassive[slot]) {
            if (itm != null) itm.ConditionDeactivateEvent();
            conditionPassive[slot] = false;
        }
        if (itm != null) {
            Add(itm);
            itm.Unequip();
        }
        MainScr.PlayerObj.GetComponent<Platformer3D>().UpdateAttributes();
        MainScr.PlayerObj.GetComponent<Platformer3D>().UpdateEquipDisplay();
    }

    public bool IsEquipped (string itm_name) {
        ItemDefinition itmDef = GameData.itemDatabase.GetItemDef(itm_name);
        if (itmDef == null) return false;
        return (IsActiveEquipped(itmDef) || IsPassiveEquipped(itmDef));
    }

    public bool IsEquipped (ItemDefinition itm) {
        return (IsActiveEquipped(itm) || IsPassiveEquipped(itm));
    }

    public bool IsActiveEquipped (ItemDefinition itm) {
        for (int i = 0; i < activeSlots; i++) {
            Item itm_i = equipActive[i];
            if (itm_i != null && itm_i.itemDef == itm) return true;
        }
        return false;
    }

    public bool IsPassiveEquipped (ItemDefinition itm) {
        for (int i = 0; i < passiveSlots; i++) {
            Item itm_i = equipPassive[i];
            if (itm_i != null && itm_i.itemDef == itm) return true;
        }
        return false;
    }

    /// <summary>
    /// Carried items refill when usable with a positive max, and so do equipped active ones;
    /// passive slots are skipped, and every charged attack returns to its maximum.
    /// </summary>
    public void RefillItems () {
        for (int i = 0; i < items.Count; i++) {
            items[i].Refill();
        }
        for (int i = 0; i < equipActive.Length; i++) {
            if (equipActive[i] != null && equipActive[i].CanUse) equipActive[i].Refill();
        }
        for (int i = 0; i < chargedAttacks.Count; i++) {
            chargedAttacks[i].amount = chargedAttacks[i].maxAmount;
        }
    }

    public Item GetSelectedActiveItem () {
        return equipActive[selectedActive];
    }

    public int GetSelectedActiveSlot () {
        return selectedActive;
    }

    public void ResetActiveSlot () {
        selectedActive = 0;
    }

    /// <summary>
    /// Steps forward with wraparound at most activeSlots times and stops at the first filled slot;
    /// e.g. with 3 slots, selection 2 and only slot 1 filled, it tries 0, then 1. With every slot
    /// empty it falls back to 0.
    /// </summary>
    public void NextActiveSlot () {
        for (int i = 0; i < activeSlots; i++) {
            selectedActive += 1;
            if (selectedActive > activeSlots-1) selectedActive = 0;
            if (equipActive[selectedActive] != null) break;
        }
        if (equipActive[selectedActive] == null) selectedActive = 0;
    }

    public void PreviousActiveSlot () {
        for (int i = 0; i < activeSlots; i++) {
            selectedActive -= 1;
            if (selectedActive < 0) selectedActive = activeSlots-1;
            if (equipActive[selectedActive] != null) break;
        }
        if (equipActive[selectedActive] == null) selectedActive = 0;
    }

    /// <summary>
    /// Skipped under SILENCE; otherwise re-fires the activate event for passive items that allow
    /// reactivation and whose condition flag is set.
    /// </summary>
    public void LevelTransitionEvent () {
        if (Platformer3D.HasStatusEffect(StatusEffectType.SILENCE)) return;
		for (int i = 0; i < passiveSlots; i++) {
            Item itm = equipPassive[i];
			if (itm != null && itm.Reactivate && conditionPassive[i]) itm.ConditionActivateEvent();
		}
	}
}
