/*
 * Defines a stackable dash-attack item that works only while the player can act. It hides the
 * player model, plays a dash effect and a shooting animation, and spawns attack prefab 17 just
 * ahead of the player. It grants 20 invincibility frames and sets canActTimer to 22.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemDashSlash : ItemDefinition
{
    public ItemDashSlash()
    {
        this.name = "Dash Slash";
        this.description = "anime again";
        this.itemType = ItemType.Active;
        this.meshIndex = 3;
        this.stackable = true;
        this.useable = true;
        this.maxQuantity = 5;

    }

    public override void Use()
    {
        Platformer3D player = MainScr.PlayerObj.GetComponent<Platformer3D>();

        if (player.canAct)
        {

            player.animMovement.StopAnimation();

            player.model.transform.gameObject.SetActive(false);

            player.ShunpoFx.Play();

            // The grounded and airborne branches differ only in which clip plays.
            if (player.charactercontroller.isGrounded)
            {
                player.anim.Play("PlayerShoot", -1, 0);
            }
            else
            {
                player.anim.Play("PlayerAirShoot", -1, 0);
            }


            player.anim.SetInteger("Attack", 4);
            player.SetAttacking(true, 30);
            player.ResetCombo();

            player.invincibility_frames = 20;
            player.canAct = false;
            player.canActTimer = 22;

            GameObject FX = UnityEngine.Object.Instantiate(player.attack_prefab[17]) as GameObject;

            // One unit up plus the facing vector; an unrotated player at the origin facing (1,0,0)
            // spawns it at (1,1,0).
            Vector3 initPos = player.transform.position + 1 * player.transform.up + player.facingDirection;

            FX.transform.position = initPos;
            // Called on the spawned instance, so this copy carries the modified damage.
            FX.GetComponent<PlayerDamage>().ApplyDamageMods();
        }
    }
}
