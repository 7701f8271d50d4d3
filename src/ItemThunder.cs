/*
 * Defines a stackable item, up to three, that spawns attack prefab 12 one unit up and one facing
 * unit ahead of the player, at a fixed depth. It then applies damage modifiers to the instance and
 * does not check canAct.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemThunder : ItemDefinition
{
    public ItemThunder()
    {
        this.name = "Thunder";
        this.description = "Fennel would be proud";
        
        this.stackable = true;
        this.useable = true;
        this.maxQuantity = 3;
        this.itemType = ItemType.Active;

        this.flags.Add(ItemFlag.PlayCastAnimOnUse);
    }

    public override void Use()
    {
        Platformer3D player = MainScr.PlayerObj.GetComponent<Platformer3D>();

        GameObject FX = UnityEngine.Object.Instantiate(player.attack_prefab[12]) as GameObject;

        Vector3 pos = player.transform.position + 1*player.transform.up + player.facingDirection;
        // z is pinned to -110, so the effect's depth does not follow the player's z.
        pos.z = -110;
        FX.transform.position = pos;
        
        FX.GetComponent<PlayerDamage>().ApplyDamageMods();
    }
}
