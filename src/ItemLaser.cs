/*
 * Stackable, usable active item, up to 5, that fires a projectile. Use works only when the player
 * can act. It plays the ground or air shoot animation and spawns attack prefab 10 as a
 * PlayerBullet running from 2 to 20 units ahead at a height of 1.55. It marks the bullet ranged,
 * applies damage modifiers and blocks acting with a canActTimer of 15.
 */
using UnityEngine;

public class ItemLaser : ItemDefinition
{
    public ItemLaser()
    {
        name = "Laser";
        description = "It's magic.";
        itemType = ItemType.Active;
        stackable = true;
        useable = true;
        maxQuantity = 5;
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
            player.SetAttacking(true, 25f);
            player.ResetCombo();
            // Start and end share y and z and differ only along x, so the shot travels 18 units
            // straight in the facing direction.
            Vector3 vector = new Vector3(player.transform.position.x + 2f * (float)player.facingDirection.x, player.transform.position.y + 1.55f, player.transform.position.z);
            Vector3 finalPos = new Vector3(player.transform.position.x + 20f * (float)player.facingDirection.x, player.transform.position.y + 1.55f, player.transform.position.z);
            GameObject gameObject = Object.Instantiate(player.attack_prefab[10]);
            gameObject.GetComponent<PlayerBullet>().initPos = vector;
            gameObject.GetComponent<PlayerBullet>().finalPos = finalPos;
            gameObject.transform.position = vector;
            gameObject.GetComponent<PlayerDamage>().rangedAttack = true;
            gameObject.GetComponent<PlayerDamage>().ApplyDamageMods();
            player.canAct = false;
            player.canActTimer = 15f;
        }
    }
}
