/*
 * Stackable, usable active item, up to 9, that throws a physics projectile. Use does nothing
 * unless the player can act. Otherwise it lets the Camphor NPC react if near, plays the ground or
 * air shoot animation, spawns attack prefab 13 ahead of the player with an impulse and spin, marks
 * it ranged, and blocks acting with a canActTimer of 15.
 */
using UnityEngine;

public class ItemBone : ItemDefinition
{
    public ItemBone()
    {
        name = "Bone";
        description = "Bone";
        itemType = ItemType.Active;
        meshIndex = 6;
        stackable = true;
        useable = true;
        maxQuantity = 9;
    }

    public override void Use()
    {
        Platformer3D player = MainScr.PlayerObj.GetComponent<Platformer3D>();
        if (player.canAct)
        {
            Vector3 vector = MainScr.NPCCamphorObj.transform.position - MainScr.PlayerObj.transform.position;
            vector.y = 0f;
            // Horizontal distance only, since y is zeroed; 49 is 7 squared, so the NPC reacts
            // within 7 units.
            if (vector.sqrMagnitude < 49f)
            {
                MainScr.NPCCamphorObj.GetComponent<CamphorNPCProperties>().React();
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
            // Spawns 1 unit ahead in the facing direction and 1.55 up, at a fixed z of -100 rather
            // than the player's z.
            Vector3 position = new Vector3(player.transform.position.x + 1f * (float)player.facingDirection.x, player.transform.position.y + 1.55f, -100f);
            GameObject gameObject = player.GetArrowInstance();
            gameObject = Object.Instantiate(player.attack_prefab[13]);
            gameObject.transform.position = position;
            // The impulse is mostly upward (0.5) with a small forward push (0.1 times facing x).
            Vector3 force = new Vector3(0.1f * (float)player.facingDirection.x, 0.5f, 0f);
            gameObject.GetComponent<Rigidbody>().AddForce(force, ForceMode.Impulse);
            gameObject.GetComponent<Rigidbody>().AddTorque(new Vector3(20f * (float)player.facingDirection.x, -20f, -1f), ForceMode.Impulse);
            gameObject.GetComponent<PlayerDamage>().rangedAttack = true;
            player.canAct = false;
            player.canActTimer = 15f;
        }
    }
}
