/*
 * Stackable, usable active item, up to 2, that trades half of max HP for a shot. Use does nothing
 * unless the player can act. Then it subtracts 50% of max HP rounded up, copies HP into
 * player_hp2, and clears BossDropItem on the current boss if there is one. It then fires attack
 * prefab 33 as a PlayerBullet from 2 to 20 units ahead, as the laser item does.
 */
using UnityEngine;

public class ItemPoemeDrop : ItemDefinition
{
    public ItemPoemeDrop()
    {
        name = "Laser";
        description = "It's magic.";
        itemType = ItemType.Active;
        stackable = true;
        useable = true;
        maxQuantity = 2;
    }

    public override void Use()
    {
        Platformer3D player = MainScr.PlayerObj.GetComponent<Platformer3D>();
        if (player.canAct)
        {
            // For example, max HP 45 gives 45 * 50 / 100 = 22.5, so 23 HP is removed.
            Platformer3D.player_hp -= Mathf.Ceil(Platformer3D.player_maxhp * 50f / 100f);
            Platformer3D.player_hp2 = Platformer3D.player_hp;
            if (BossHPBarScr.BossEnemyComponent != null)
            {
                // Using this item while a boss is registered clears that boss's BossDropItem flag.
                BossHPBarScr.BossEnemyComponent.BossDropItem = false;
            }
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
            Vector3 vector = new Vector3(player.transform.position.x + 2f * (float)player.facingDirection.x, player.transform.position.y + 1.55f, player.transform.position.z);
            Vector3 finalPos = new Vector3(player.transform.position.x + 20f * (float)player.facingDirection.x, player.transform.position.y + 1.55f, player.transform.position.z);
            GameObject gameObject = Object.Instantiate(player.attack_prefab[33]);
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
