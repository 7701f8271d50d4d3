/*
 * Defines two stackable status items. The first heals by the full maximum HP, rumbles the
 * controller, shows the amount above the player and then clears curse, poison and silence. The
 * second rumbles, spawns item effect 4 and clears the same three statuses without healing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemFullRestore : ItemDefinition
{
    
    public ItemFullRestore()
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
                
        // The heal amount is the whole maximum HP, so the popup shows max HP even if little HP was
        // missing.
        float hp = Platformer3D.player_maxhp;
        Platformer3D.Heal(hp);
                

        Controller.setRumble(0.5f, 0.5f, 0.15f, 0);
        Vector3 offset = new Vector3(0, 1.5f, 0);
        // The popup is placed 1.5 units above the player's position.
        MainScr.GameHUDObj.GetComponent<HUDMain>().CreatePlayerHealFX(hp.ToString(), player.gameObject, player.transform.position + offset);

        // The three removals run after the heal and popup.
        Platformer3D.RemoveStatusEffect(StatusEffectType.CURSE);
        Platformer3D.RemoveStatusEffect(StatusEffectType.POISON);
        Platformer3D.RemoveStatusEffect(StatusEffectType.SILENCE);
    }
}


/// <summary>
/// Shares the three-status cleanse but has no heal or popup, and stacks to three instead of one.
/// </summary>
public class ItemCureAll : ItemDefinition
{
    
    public ItemCureAll()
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

        Controller.setRumble(0.5f, 0.5f, 0.15f, 0);
        // Item effect 4 is spawned at the player's position.
        GameObject FX = UnityEngine.Object.Instantiate(player.itemPrefabs[4]) as GameObject;
        FX.transform.position = player.transform.position;
        Platformer3D.RemoveStatusEffect(StatusEffectType.CURSE);
        Platformer3D.RemoveStatusEffect(StatusEffectType.POISON);
        Platformer3D.RemoveStatusEffect(StatusEffectType.SILENCE);
    }
}
