/*
 * Defines a stackable ranged item, up to five, that works only while the player can act. It
 * switches to weapon 2, plays a ground or air shooting animation and spawns attack prefab 24 two
 * units ahead, 1.55 units above the player. The damage is flagged ranged and modified, and actions
 * lock with canActTimer 15.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemFlameBurst : ItemDefinition
{
    public ItemFlameBurst()
    {
        this.name = "Thunder";
        this.description = "Fennel would be proud";

        this.stackable = true;
        this.useable = true;
        this.maxQuantity = 5;
        this.itemType = ItemType.Active;

    }

    public override void Use()
    {
        Platformer3D player = MainScr.PlayerObj.GetComponent<Platformer3D>();

        if (player.canAct)
        {
            player.SetWeapon(2);
            player.animMovement.StopAnimation();

            if (player.charactercontroller.isGrounded)
            {
                player.anim.Play("PlayerShoot", -1, 0);
            }
            else
            {
                player.anim.Play("PlayerAirShoot", -1, 0);
            }


            player.anim.SetInteger("Attack", 4);
            player.SetAttacking(true, 25);
            player.ResetCombo();

            // Two units ahead rather than one, so at x = 10 facing 1 it spawns at x = 12.
            Vector3 initPos = new Vector3(player.transform.position.x + (2 * player.facingDirection.x), (player.transform.position.y + 1.55f), player.transform.position.z);

            GameObject FX = UnityEngine.Object.Instantiate(player.attack_prefab[24]) as GameObject;

            FX.transform.position = initPos;
            // No endpoints are passed, so any travel is left to the prefab.
            FX.GetComponent<PlayerDamage>().rangedAttack = true;
            FX.GetComponent<PlayerDamage>().ApplyDamageMods();

            player.canAct = false;
            player.canActTimer = 15;
        }

    }
}
