/// <summary>
/// Keys of the values an item definition gives the player (read by Platformer3D.UpdateAttributes
/// and the item hooks).
/// </summary>
public enum ItemAttribute
{
    ActAttack,
    DamageStatUp,
    DamageUp,
    DefenseStatUp,
    DefenseUp,
    HyperArmor,
    IncreaseDamage,
    InvFrameBonus,
    MagDamageStatUp,
    MagDamageUp,
    MagDefenseStatUp,
    MagDefenseUp,
    NoStatusEffects,
    NoXPGain,
    PhysDamageStatUp,
    PhysDamageUp,
    PhysDefenseStatUp,
    PhysDefenseUp,
    ReduceDamage,
    SpeedUp,
    Timer,
    XPMultiplier
}
