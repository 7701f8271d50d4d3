/*
 * Wraps a shared ItemDefinition with per-copy state: a current quantity and a max quantity.
 * Behaviour calls and most properties forward to the definition. Name, effect and description pass
 * through MainScr.GetString, which turns the stored keys into display text.
 */
using UnityEngine;

public class Item {
    public ItemDefinition itemDef;
    public int quantity;
    private bool canStack;
    /// <summary>
    /// Stays -1 unless set; Refill acts only when this is positive, and Inventory.AddMaxCount only
    /// when MaxCount is.
    /// </summary>
    private int maxQuantity = -1;

    /// <summary>
    /// Stackable definitions start full, with quantity equal to the definition's max; other
    /// definitions keep quantity 0 and max -1.
    /// </summary>
    public Item (ItemDefinition d) {
        itemDef = d;
        if (d.CanStack) {
            canStack = true;
            maxQuantity = d.MaxCount;
            quantity = maxQuantity;
        }
    }

    /// <summary>
    /// Takes one unit before running the definition's effect; does nothing for unusable items or at
    /// zero.
    /// </summary>
    public void Use () {
        if (CanUse && quantity > 0) {
            quantity -= 1;
            itemDef.Use();
        }
    }

    public void Step () {
        itemDef.Step();
    }

    public void Equip () {
        itemDef.Equip();
    }

    public void Unequip () {
        itemDef.Unequip();
    }

    public void SetMaxCount (int i) {
        maxQuantity = i;
    }

    public void AddMaxCount (int i) {
        maxQuantity += i;
    }

    /// <summary>
    /// Clamps to maxQuantity, e.g. max 5, quantity 4, adding 3 gives 5; there is no lower bound, so
    /// negative amounts can take quantity below zero.
    /// </summary>
    public void AddCount (int i) {
        quantity += i;
        if (quantity > maxQuantity) quantity = maxQuantity;
    }

    public void ConditionActivateEvent () {
        itemDef.OnConditionActivate();
    }

    public void ConditionDeactivateEvent () {
        itemDef.OnConditionDeactivate();
    }

    public void LevelTransitionEvent () {
        itemDef.OnLevelTransition();
    }

    public void ActEvent () {
        itemDef.OnAct();
    }

    public void HitEvent (CommonEnemy e) {
        itemDef.OnHit(e);
    }
    public void HitEvent (CommonEnemy e, PlayerDamage pd) {
        itemDef.OnHit(e, pd);
    }

    public void KillEvent (CommonEnemy e) {
        itemDef.OnKill(e);
    }

    public void Refill () {
        if (CanUse) {
            if (maxQuantity > 0) quantity = maxQuantity;
        }
    }

    public string Name {
        get {
            return MainScr.GetString(itemDef.Name);
        }
        
    }

    public string RefName {
        get {
            return itemDef.Name;
        }
    }

    public string Effect {
        get {
            return MainScr.GetString(itemDef.Effect);
        }
    }

    public string Description {
        get {
            return MainScr.GetString(itemDef.Description);
        }
    }

    public Sprite Icon {
        get {
            return itemDef.Icon;
        }
    }

    public Sprite IconAlt {
        get {
            return itemDef.IconAlt;
        }
    }

    public ItemType Type {
        get {
            return itemDef.Type;
        }
    }

    public bool CanUse {
        get {
            return itemDef.CanUse;
        }
    }

    public bool CanEquip {
        get {
            return itemDef.CanEquip;
        }
    }

    public int SpecialID {
        get {
            return itemDef.SpecialID;
        }
    }

    public int Count {
        get {
            return quantity;
        }
        // Negative values are ignored and leave the quantity unchanged; AddCount does not go
        // through this check.
        set {
            if (value >= 0) quantity = value;
        }
    }

    public int MaxCount {
        get {
            return maxQuantity;
        }
    }

    public bool Reactivate {
        get {
            return itemDef.Reactivate;
        }
    }
    
    /// <summary>
    /// Only items with both SpecialID and ChargeAttackID above -1 have a charged attack. Returns
    /// the global inventory's matching entry, or null when nothing matches or there is no
    /// inventory.
    /// </summary>
    public ChargedAttack GetChargedAttackInfo () {
        if (itemDef.SpecialID > -1 && itemDef.ChargeAttackID > -1 && GameData.inventory != null) {
            ChargedAttack chAt = GameData.inventory.chargedAttacks.Find((ChargedAttack x) => x.attackID == itemDef.ChargeAttackID);
            return chAt;
        }
        return null;
    }

    public int MeshIndex {
        get { return itemDef.MeshIndex; }
    }

    public bool HasAttribute (ItemAttribute attr) {
        return itemDef.HasAttribute(attr);
    }

    public float GetAttributeValue (ItemAttribute attr) {
        return itemDef.GetAttributeValue(attr);
    }

    public bool HasCondition (ItemCondition cond) {
        return itemDef.HasCondition(cond);
    }

    public float GetConditionValue (ItemCondition cond) {
        return itemDef.GetConditionValue(cond);
    }
}
