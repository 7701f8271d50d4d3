/*
 * Defines a stackable item, up to three, that heals by the full maximum HP, spawns item effect 2,
 * rumbles and shows the heal popup. It clears poison and silence, then removes any current curse
 * and applies a new curse with value 15.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemFullRestoreCursed : ItemDefinition
{
    public ItemFullRestoreCursed()
    {
        this.stackable = true;
        this.useable = true;
        this.maxQuantity = 3;
        this.meshIndex = 1;
        this.itemType = ItemType.Active;
        
        this.flags.Add(ItemFlag.PlayCastAnimOnUse);
    }

    public override void Use()
    {
        Platformer3D player = MainScr.PlayerObj.GetComponent<Platformer3D>();

        float hp = Platformer3D.player_maxhp;
        Platformer3D.Heal(hp);

        Controller.setRumble(0.5f, 0.5f, 0.15f, 0);

        GameObject FX = UnityEngine.Object.Instantiate(player.itemPrefabs[2]) as GameObject;

        FX.transform.position = player.transform.position;

        Vector3 offset = new Vector3(0, 1.5f, 0);
        MainScr.GameHUDObj.GetComponent<HUDMain>().CreatePlayerHealFX(hp.ToString(), player.gameObject, player.transform.position + offset);

        Platformer3D.RemoveStatusEffect(StatusEffectType.POISON);
        Platformer3D.RemoveStatusEffect(StatusEffectType.SILENCE);

        // The existing curse is removed immediately before the new one is applied, so the applied
        // value is not added onto an older curse.
        Platformer3D.RemoveStatusEffect(StatusEffectType.CURSE);

        Platformer3D.ApplyStatusEffect(StatusEffectType.CURSE, 15);
    }
}
