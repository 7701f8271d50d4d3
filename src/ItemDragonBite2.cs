/*
 * Defines a stackable projectile item, up to five, that works only while the player can act. It
 * switches to weapon 2, plays a ground or air shooting animation and spawns attack prefab 29 one
 * unit ahead, 1.55 units up. Both of the prefab's first two children are rotated to match facing.
 * Its damage is flagged ranged and modified, and actions lock with canActTimer 15.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemDragonBite2 : ItemDefinition
{
    public ItemDragonBite2()
    {
        this.name = "Devoir Drop";
        this.description = "It's strong magic.";
        this.itemType = ItemType.Active;
        this.stackable = true;
        this.useable = true;
        this.maxQuantity = 5;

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

            // At x = 3 facing -1, this spawns at x = 2 with y raised by 1.55 and z unchanged.
            Vector3 initPos = new Vector3(player.transform.position.x + (1 * player.facingDirection.x), (player.transform.position.y + 1.55f), player.transform.position.z);



            GameObject FX = UnityEngine.Object.Instantiate(player.attack_prefab[29]) as GameObject;

            FX.transform.position = initPos;

            // Facing -1 leaves both children at zero rotation, and any other facing turns them 180
            // degrees about y. The prefab needs at least two children for GetChild(1).
            if (player.facingDirection.x == -1)
            {
                // World rotation is assigned, overriding the children's prefab rotations.
                FX.transform.GetChild(0).rotation = Quaternion.Euler(0, 0, 0);
                FX.transform.GetChild(1).rotation = Quaternion.Euler(0, 0, 0);
            }
            else
            {
                FX.transform.GetChild(0).rotation = Quaternion.Euler(0, 180, 0);
                FX.transform.GetChild(1).rotation = Quaternion.Euler(0, 180, 0);
            }

            // No bullet endpoints are passed, so any movement is left to the prefab.
            FX.GetComponent<PlayerDamage>().rangedAttack = true;
            FX.GetComponent<PlayerDamage>().ApplyDamageMods();
            player.canAct = false;
            player.canActTimer = 15;
        }
    }
}
