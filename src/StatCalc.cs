using UnityEngine;

/// <summary>
/// Damage and levelling rules shared by the player and the enemies.
/// </summary>
public static class StatCalc
{
    /// <summary>
    /// Damage of a hit with `attack` against `defense`: attack * attack / (attack + defense), so it
    /// rises with attack, falls with defense, equals half the attack when both are equal and never
    /// drops below 1 for a hit that has any attack.
    /// </summary>
    public static float GetDamage(float attack, float defense)
    {
        if (attack <= 0f) return 0f;
        return Mathf.Max(1f, attack * attack / (attack + Mathf.Max(0f, defense)));
    }

    /// <summary>
    /// Ink needed to go from `level` to the next one: 10 * level squared (250 at the starting level 5).
    /// </summary>
    public static int GetXPRequiredForLevelUp(int level)
    {
        return 10 * level * level;
    }
}
