/*
 * Defines a stackable item, up to three, that spawns attack prefab 23 at the player's position and
 * applies damage modifiers to it. It does not check canAct, and the only animation hint here is
 * the PlayCastAnimOnUse flag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemSaoraDrop : ItemDefinition
{
    public ItemSaoraDrop()
    {
        this.name = "Saora Drop";
        this.description = "It's strong magic.";
        this.itemType = ItemType.Active;
        this.flags.Add(ItemFlag.PlayCastAnimOnUse);
        this.stackable = true;
        this.useable = true;
        this.maxQuantity = 3;

    }

    public override void Use()
    {
        Platformer3D player = MainScr.PlayerObj.GetComponent<Platformer3D>();

        GameObject FX = UnityEngine.Object.Instantiate(player.attack_prefab[23]) as GameObject;

        FX.transform.position = player.transform.position;

        FX.GetComponent<PlayerDamage>().ApplyDamageMods();
    }
}
