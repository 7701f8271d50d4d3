/*
 * Defines a stackable projectile item that works only while the player can act. It switches to
 * weapon 2, plays a ground or air shooting animation and fires bullet prefab 27 from one to ten
 * units ahead, 1.55 units up. The bullet's sprite is flipped by facing, its damage is flagged
 * ranged and modified, and actions lock with canActTimer 15.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemHarina : ItemDefinition
{
    public ItemHarina()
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

            Vector3 initPos = new Vector3(player.transform.position.x + (1 * player.facingDirection.x), (player.transform.position.y + 1.55f), player.transform.position.z);

            // At x = 10 facing -1, the path runs from x = 9 to x = 0.
            Vector3 finalPos = new Vector3(player.transform.position.x + (10 * player.facingDirection.x), (player.transform.position.y + 1.55f), player.transform.position.z);



            GameObject FX = UnityEngine.Object.Instantiate(player.attack_prefab[27]) as GameObject;

            FX.transform.position = initPos;
            FX.GetComponent<PlayerBullet>().initPos = initPos;
            FX.GetComponent<PlayerBullet>().finalPos = finalPos;
            // Reads the first child's SpriteRenderer, so setting flipX below throws if that child
            // or component is absent.
            SpriteRenderer sr = FX.transform.GetChild(0).GetComponent<SpriteRenderer>();
            // Flipped only when facing is exactly +1; otherwise the sprite keeps the prefab's flip
            // setting.
            if(player.facingDirection.x == 1)
            {
                sr.flipX = true;
            }
            
            FX.GetComponent<PlayerDamage>().rangedAttack = true;
            FX.GetComponent<PlayerDamage>().ApplyDamageMods();
            player.canAct = false;
            player.canActTimer = 15;
        }
    }
}
