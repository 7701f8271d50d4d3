/// <summary>
/// Kinds of status effect; StatusEffect stores one as its type.
/// </summary>
public enum StatusEffectType
{
    CURSE,
    POISON,
    SILENCE
}
