/*
 * While the player is attacking, pushes the player's character controller back out of this trigger
 * box along x, so an attack cannot carry the player into it. Start caches the player's
 * Platformer3D and this box, and Update does the overlap test and the push each unpaused frame.
 * active reports whether the player is attacking.
 */
using UnityEngine;

public class AntiDamageCollision : MonoBehaviour
{
    public bool active;

    private Platformer3D p3d;

    private BoxCollider b;

    private BoxCollider eb;

    private void Start()
    {
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
        b = GetComponent<BoxCollider>();
        if (transform.parent.GetComponentInChildren<EnemyDamage>() != null)
        {
            eb = transform.parent.GetComponentInChildren<EnemyDamage>().GetComponent<BoxCollider>();
        }
        // As a trigger the box blocks nothing physically; Update does the pushing by hand.
        b.isTrigger = true;
    }

    private void Update()
    {
        if (!MainScr.isGlobalPaused())
        {
            if (p3d.attacking)
            {
                CharacterController charactercontroller = p3d.charactercontroller;
                // A copy of the controller's bounds taken before any move in this frame.
                Bounds customBounds = new Bounds(charactercontroller.bounds.center, charactercontroller.bounds.size);
                if (b.bounds.Intersects(charactercontroller.bounds))
                {
                    float offset = 0f;
                    // Facing right with the attack started left of this object: the offset pushes
                    // the player left by how far their right edge passes the box's left edge, for
                    // example edges at 5.3 and 5.0 give -0.3.
                    if (p3d.facingDirection.x > 0f)
                    {
                        if (p3d.attacking_position.x < transform.position.x)
                        {
                            offset = -(customBounds.max.x - b.bounds.min.x);
                        }
                    }
                    else if (p3d.attacking_position.x > transform.position.x)
                    {
                        // The mirror case: facing left with the attack started to the right pushes
                        // the player right by the overlap.
                        offset = b.bounds.max.x - customBounds.min.x;
                    }
                    if (offset != 0f)
                    {
                        // On the ground, the move also pushes down by the clamp force for this
                        // frame, so the controller stays in contact.
                        if (p3d.Grounded)
                        {
                            charactercontroller.Move(new Vector2(offset, -p3d.clampForce * Time.deltaTime));
                        }
                        else
                        {
                            charactercontroller.Move(new Vector2(offset, 0f));
                        }
                    }
                }
                // Set while the player attacks, whether or not the boxes overlap.
                active = true;
            }
            else
            {
                active = false;
            }
        }
    }
}
