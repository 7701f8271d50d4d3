/*
 * Defines a stackable slash item, up to three, that works only while the player can act. It hides
 * the player model, plays a dash effect and shooting animation, and spawns attack prefab 16 ahead
 * of the player with sound 19. It grants 180 invincibility frames and sets canActTimer to 200, far
 * longer than the dash slash's 20 and 22.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemMultiSlash : ItemDefinition
{
    public ItemMultiSlash()
    {
        this.name = "Multi Slash";
        this.description = "anime";
        this.itemType = ItemType.Active;
        this.meshIndex = 3;
        this.stackable = true;
        this.useable = true;
        this.maxQuantity = 3;

    }

    public override void Use()
    {
        Platformer3D player = MainScr.PlayerObj.GetComponent<Platformer3D>();

        if (player.canAct)
        {

            player.animMovement.StopAnimation();
            player.model.transform.gameObject.SetActive(false);
            player.ShunpoFx.Play();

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

            player.canAct = false;
            // If both counters run at the same rate, invincibility at 180 ends before the 200
            // action lock, leaving a stretch where the player still cannot act but can be hit.
            player.invincibility_frames = 180;
            player.canActTimer = 200;
            Platformer3D player2 = MainScr.PlayerObj.GetComponent<Platformer3D>();


            GameObject FX = UnityEngine.Object.Instantiate(player2.attack_prefab[16]) as GameObject;

            // One unit up plus the facing vector; an unrotated player at the origin facing
            // (-1,0,0) spawns it at (-1,1,0).
            Vector3 initPos = player2.transform.position + 1 * player2.transform.up + player2.facingDirection;

            FX.transform.position = initPos;
            FX.GetComponent<PlayerDamage>().ApplyDamageMods();
            player2.PlaySFX(19);
        }
    }
}
