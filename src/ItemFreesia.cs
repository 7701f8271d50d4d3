/*
 * Defines a stackable active item that costs the player 5 percent of maximum HP and spawns attack
 * prefab 9, with damage modifiers, at the player's position. Using it also clears the current
 * boss's BossDropItem flag when a boss is present.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemFreesia : ItemDefinition
{
    public ItemFreesia(string n, string d, Sprite g)
        : base(n, d, g, -1)
    {
        this.stackable = true;
        this.useable = true;
        this.maxQuantity = 5;
        this.itemType = ItemType.Active;
        this.flags.Add(ItemFlag.PlayCastAnimOnUse);
    }

    public override void Use()
    {
        // With a max HP of 100 this costs 5, rounded up.
        float hp = Mathf.Ceil(Platformer3D.player_maxhp * 5 / 100);

        Platformer3D.player_hp -= hp;

        // player_hp2 is brought back in line after the direct subtraction, which bypasses Heal.
        Platformer3D.player_hp2 = Platformer3D.player_hp;

        if (BossHPBarScr.BossEnemyComponent != null)
        {
            BossHPBarScr.BossEnemyComponent.BossDropItem = false;
        }

        Platformer3D player = MainScr.PlayerObj.GetComponent<Platformer3D>();

        GameObject FX = UnityEngine.Object.Instantiate(player.attack_prefab[9]) as GameObject;

        FX.transform.position = player.transform.position;

        FX.GetComponent<PlayerDamage>().ApplyDamageMods();
    }
}
