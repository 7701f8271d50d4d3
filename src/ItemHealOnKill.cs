/*
 * On each kill it heals 2% of max HP rounded up, with no full-HP check, and shows the healed
 * amount 1.5 units above the player.
 */
using UnityEngine;

/// <summary>
/// heal when u kill
/// </summary>
public class ItemHealOnKill : ItemDefinition
{
    public ItemHealOnKill()
    {
        name = "Heal on Kill";
        description = "Recover a small amount of HP for every kill";
        itemType = ItemType.Passive;
    }

    public override void OnKill(CommonEnemy e)
    {
        var player = MainScr.PlayerObj.GetComponent<Platformer3D>();
        // For example, max HP 40 gives 0.8, which rounds up to 1 HP.
        float num = Mathf.Ceil(Platformer3D.player_maxhp * 2f / 100f);
        Platformer3D.Heal(num);
        Vector3 position = new Vector3(0f, 1.5f, 0f);
        MainScr.GameHUDObj.GetComponent<HUDMain>().CreatePlayerHealFX(num.ToString(), player.gameObject, player.transform.position + position);
    }
}
