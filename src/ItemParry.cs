/*
 * Defines a stackable parry item, up to twenty, that works only while the player can act. It
 * switches to weapon 1, plays the Parry clip with SetAttacking(true, 50) and spawns attack prefab
 * 20 one facing unit ahead, 1.55 units up. Actions lock with canActTimer 15.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemParry : ItemDefinition
{
    public ItemParry()
    {
        this.name = "Parry";
        this.description = "It's magic.";
        this.itemType = ItemType.Active;
        this.meshIndex = 3;
        this.stackable = true;
        this.useable = true;
        this.maxQuantity = 20;

    }

    public override void Use()
    {
        Platformer3D player = MainScr.PlayerObj.GetComponent<Platformer3D>();

        if (player.canAct)
        {
            player.SetWeapon(1);

            player.animMovement.StopAnimation();
            player.anim.Play("Parry", -1, 0);
            player.anim.SetInteger("Attack", 4);
            player.SetAttacking(true, 50);
            player.ResetCombo();

            // The two-argument Vector3 constructor leaves z at 0, so the spawn keeps the player's
            // z.
            Vector3 initPos = player.transform.position + new Vector3(player.facingDirection.x, 1.55f);

            GameObject FX = player.GetArrowInstance();

            FX= UnityEngine.Object.Instantiate(player.attack_prefab[20]) as GameObject;


            FX.transform.position = initPos;

            player.canAct = false;
            player.canActTimer = 15;
        }

    }
}
