/*
 * Defines a stackable buff item, up to two, that trades 20 percent of maximum HP for a stronger,
 * longer attack buff than ItemAzurina: 0.25 with a 3000 timer versus 0.1 with 2400. It spawns item
 * effect 5, resets buffs first, keeps player_hp2 in step and clears the boss's BossDropItem flag
 * when a boss is present.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemStainedAzurina : ItemDefinition
{
    public ItemStainedAzurina(string n, string d, Sprite g)
        : base(n, d, g, -1)
    {
        this.stackable = true;
        this.useable = true;
        this.maxQuantity = 2;
        this.itemType = ItemType.Active;
        this.flags.Add(ItemFlag.PlayCastAnimOnUse);
    }

    public override void Use()
    {
        Platformer3D player = MainScr.PlayerObj.GetComponent<Platformer3D>();
        GameObject FX = UnityEngine.Object.Instantiate(player.itemPrefabs[5]) as GameObject;
        FX.transform.position = player.transform.position;
        player.ResetBuffs();

        // Rounded up, so a max HP of 100 costs 20.
        Platformer3D.player_hp -= Mathf.Ceil(Platformer3D.player_maxhp * 20 / 100);

        Platformer3D.player_hp2 = Platformer3D.player_hp;

        if (BossHPBarScr.BossEnemyComponent != null)
        {
            BossHPBarScr.BossEnemyComponent.BossDropItem = false;
        }

        player.attackBuffTimer = 600 * 5;
        player.attackBuff = 0.25f;
        


        player.BuffParticle1.active = true;

    }
}
