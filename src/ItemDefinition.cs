/*
 * Holds the definition that item copies share: string keys for name, effect and description,
 * icons, type and capability flags, counts and ids, plus attribute, condition and flag lookups.
 * Subclasses set the protected fields in their constructors. They override the empty virtual
 * hooks, which Item calls for equip, use, step, condition, level transition, act, hit and kill
 * events.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemDefinition {
    protected Dictionary<ItemAttribute, float> attributes;
    protected Dictionary<ItemCondition, float> conditions;
    protected List<ItemFlag> flags;

    protected string name;
    protected string description;
    protected string effect;
    protected Sprite icon;
    protected Sprite iconAlt;
    protected ItemType itemType;
    protected bool stackable;
    protected bool useable;
    protected bool equippable;
    protected bool reactivate;
    protected int maxQuantity;
    protected float actTimer = -1f;
    /// <summary>
    /// -1 means none for these three; Item.GetChargedAttackInfo and Inventory.GetEquippedKeyItem
    /// test against it.
    /// </summary>
    protected int meshIndex = -1;
    protected int specialID = -1;
    protected int chargeAttackID = -1;
    
    /// <summary>
    /// Leaves every flag false, maxQuantity 0 and both icons null, so such items sort ahead of
    /// iconed ones in Inventory.IncenseCompare.
    /// </summary>
    public ItemDefinition () {
        attributes = new Dictionary<ItemAttribute, float>();
        conditions = new Dictionary<ItemCondition, float>();
        flags = new List<ItemFlag>();
        name = string.Empty;
        effect = string.Empty;
        description = string.Empty;
        itemType = ItemType.Normal;
        icon = null;
    }

    /// <summary>
    /// Only this form sets iconAlt; the other constructors leave it null, so IconAlt falls back to
    /// icon.
    /// </summary>
    public ItemDefinition (string n, string d, Sprite g, Sprite a, int mindex = -1) {
        attributes = new Dictionary<ItemAttribute, float>();
        conditions = new Dictionary<ItemCondition, float>();
        flags = new List<ItemFlag>();
        name = n;
        effect = string.Empty;
        description = d;
        itemType = ItemType.Normal;
        icon = g;
        iconAlt = a;
        meshIndex = mindex;
    }

    public ItemDefinition (string n, string d, Sprite g, int mindex = -1) {
        attributes = new Dictionary<ItemAttribute, float>();
        conditions = new Dictionary<ItemCondition, float>();
        flags = new List<ItemFlag>();
        name = n;
        effect = string.Empty;
        description = d;
        itemType = ItemType.Normal;
        icon = g;
        meshIndex = mindex;
    }

    public void SetIcon (Sprite icon) {
        this.icon = icon;
    }

    public void SetIconAlt (Sprite icon) {
        this.iconAlt = icon;
    }

    public string Name {
        get {
            return name;
        }
        set {
            name = value;
        }
    }

    public string Effect {
        get {
            return effect;
        }
        set {
            effect = value;
        }
    }

    public string Description {
        get {
            return description;
        }
        set {
            description = value;
        }
    }

    public Sprite Icon {
        get {
            return icon;
        }
    }

    public Sprite IconAlt {
        get {
            if (iconAlt != null) return iconAlt;
            return icon;
        }
    }

    public ItemType Type {
        get {
            return itemType;
        }
    }

    public bool CanUse {
        get {
            return useable;
        }
    }

    public bool CanEquip {
        get {
            return equippable;
        }
    }

    /// <summary>
    /// The Item constructor reads this once to decide whether a new copy starts full.
    /// </summary>
    public bool CanStack {
        get {
            return stackable;
        }
    }

    public int SpecialID {
        get {
            return specialID;
        }
    }

    public int ChargeAttackID {
        get {
            return chargeAttackID;
        }
    }

    /// <summary>
    /// Starting max for stackable copies; each Item then keeps and changes its own max.
    /// </summary>
    public int MaxCount {
        get {
            return maxQuantity;
        }
    }

    public int MeshIndex {
        get { return meshIndex; }
    }

    public bool Reactivate {
        get { return reactivate; }
    }

    public bool HasAttributes () {
        return (attributes.Count > 0);
    }

    public bool HasConditions () {
        return (conditions.Count > 0);
    }

    public bool HasAttribute (ItemAttribute attr) {
        return attributes.ContainsKey(attr);
    }

    /// <summary>
    /// Returns -1 for a missing attribute, so a stored -1 looks the same as absence unless
    /// HasAttribute is checked.
    /// </summary>
    public float GetAttributeValue (ItemAttribute attr) {
        float f;
        if (attributes.TryGetValue(attr, out f)) return f;
        return (-1f);
    }

    public bool HasCondition (ItemCondition cond) {
        return conditions.ContainsKey(cond);
    }

    /// <summary>
    /// Uses the same -1 convention as GetAttributeValue.
    /// </summary>
    public float GetConditionValue (ItemCondition cond) {
        float f;
        if (conditions.TryGetValue(cond, out f)) return f;
        return (-1f);
    }

    public bool HasFlag (ItemFlag flag) {
        return flags.Contains (flag);
    }

    /// <summary>
    /// Hooks are empty by default, so a definition reacts only to the events it overrides.
    /// </summary>
    public virtual void Equip () {

    }
    public virtual void Unequip () {

    }
    public virtual void Use () {

	}
	public virtual void Step () {

	}
    public virtual void OnConditionActivate () {

    }
    public virtual void OnConditionDeactivate () {

    }
    public virtual void OnLevelTransition () {

    }
    public virtual void OnAct () {
        
    }
    public virtual void OnHit (CommonEnemy e) {

    }
    /// <summary>
    /// By default this forwards to the single-argument hook, so overriding only OnHit(CommonEnemy)
    /// covers both Item.HitEvent forms.
    /// </summary>
    public virtual void OnHit (CommonEnemy e, PlayerDamage pd) {
        OnHit(e);
    }
    public virtual void OnKill (CommonEnemy e) {

    }
}
