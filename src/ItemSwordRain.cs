/*
 * Defines a stackable item, up to four, that spawns attack prefab 19 one unit above the player and
 * one facing unit ahead. Unlike most attack items here, it calls no ApplyDamageMods, sets no
 * ranged flag and does not check canAct.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemSwordRain : ItemDefinition
{
    public ItemSwordRain()
    {
        this.name = "ItemSwordRain";
        this.description = "swords";

        this.stackable = true;
        this.useable = true;
        this.maxQuantity = 4;
        this.itemType = ItemType.Active;

        this.flags.Add(ItemFlag.PlayCastAnimOnUse);
    }

    public override void Use()
    {
        Platformer3D player = MainScr.PlayerObj.GetComponent<Platformer3D>();

        GameObject FX = UnityEngine.Object.Instantiate(player.attack_prefab[19]) as GameObject;

        // An unrotated player at the origin facing (1,0,0) gives (1,1,0).
        Vector3 pos = player.transform.position + 1 * player.transform.up + player.facingDirection;

        FX.transform.position = pos;       
    }
}
