/*
 * Defines a single-slot active item that clears the player's buffs, grants a 0.1 attack buff with
 * a 2400 timer, plays a sound and shows a buff particle.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemAzurina : ItemDefinition
{
    public ItemAzurina(string n, string d, Sprite g)
        : base(n, d, g, -1)
    {
        this.stackable = true;
        this.useable = true;
        this.maxQuantity = 1;
        this.itemType = ItemType.Active;
        this.flags.Add(ItemFlag.PlayCastAnimOnUse);
    }


    public override void Use()
    {
        Platformer3D player = MainScr.PlayerObj.GetComponent<Platformer3D>();
        // ResetBuffs runs before the new timer and amount are assigned.
        player.ResetBuffs();
        player.attackBuffTimer = 600 * 4;
        player.attackBuff = 0.1f;
        player.PlaySFX(20);
        player.BuffParticle2.active = true;

    }
}
