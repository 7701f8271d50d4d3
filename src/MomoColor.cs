/*
 * Holds fixed colours as static readonly fields, set once on first use; the three-argument Color
 * constructor leaves alpha at 1.
 */
using UnityEngine;

/// <summary>
/// Colours of the floating numbers (HUDMain.CreateTextFX): fill and outline per kind.
/// </summary>
public static class MomoColor
{
    public static readonly Color PlayerDamage = new Color(1f, 0.25f, 0.25f);
    public static readonly Color PlayerDamageOutline = new Color(0.3f, 0f, 0f);
    public static readonly Color PlayerHeal = new Color(0.4f, 1f, 0.4f);
    public static readonly Color PlayerHealOutline = new Color(0f, 0.25f, 0f);
    public static readonly Color PlayerXP = new Color(0.55f, 0.75f, 1f);
    public static readonly Color PlayerXPOutline = new Color(0f, 0.1f, 0.3f);
    /// <summary>
    /// Enemy damage uses plain white on black, unlike the tinted player pairs above.
    /// </summary>
    public static readonly Color EnemyDamage = Color.white;
    public static readonly Color EnemyDamageOutline = Color.black;
}
