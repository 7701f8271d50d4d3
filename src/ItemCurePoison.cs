/*
 * Defines a stackable active item, up to three, that spawns item effect 3 at the player's
 * position, rumbles the controller and removes the poison status. It does not check whether the
 * player can act.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemCurePoison : ItemDefinition
{
    
    public ItemCurePoison()
    {
        this.stackable = true;
        this.useable = true;
        this.maxQuantity = 3;
        this.itemType = ItemType.Active;

        this.flags.Add(ItemFlag.PlayCastAnimOnUse);
    }

    public override void Use()
    {
        Platformer3D player = MainScr.PlayerObj.GetComponent<Platformer3D>();
        GameObject FX = UnityEngine.Object.Instantiate(player.itemPrefabs[3]) as GameObject;
        FX.transform.position = player.transform.position;

        Controller.setRumble(0.5f, 0.5f, 0.15f, 0);
        Platformer3D.RemoveStatusEffect(StatusEffectType.POISON);
    }
}
