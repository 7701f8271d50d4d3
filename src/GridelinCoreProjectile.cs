/*
 * Steers a core projectile toward the player by small per-tick accelerations, then retires it:
 * after lifetime it stops its damage object, and 180 units later it is destroyed. Touching an
 * object with a ParryScript destroys it at once.
 */
using UnityEngine;
/////////////////////////////////////////////////////////////////////////////////
//
// Gridelin boss core projectile
//
//////////////////////////////////////////////////////////////////////////////////

public class GridelinCoreProjectile : MonoBehaviour
{
    private float step;
    public float lifetime = 720;
    /// <summary>
    /// Inside the class, this field hides the inherited Object.Destroy method, so the method has to
    /// be called as Object.Destroy.
    /// </summary>
    private bool Destroy;
    private float DestroyStep;
    private bool DestroyCheck;
    public GameObject DamageCollision;
    public GameObject HitWallFX;
    public Vector3 targetPos;
    public Vector3 finalDir;

    public GameObject[] ProjectileFx;
    public GameObject PoisonObj;
    public AudioClip sfx;

    private Vector3 initPos;

    //homing missile needs
    private float xx;
    private float yy;
    private float hoverdist;
    Vector2 speed;
    /// <summary>
    /// Sets the per-tick speed change and speed limit on each axis; the Vector3 values convert to
    /// Vector2 by dropping z.
    /// </summary>
    private Vector2 moment = new Vector3(0.002f, 0.0005f);
    private Vector2 maxspeed = new Vector3(0.025f, 0.015f);

    void Awake()
    {
        initPos = transform.position;
    }
    private void Movement()
    {
        float speedrand = 0;
        // The difference of two values in [0, 0.15] gives a jitter between -0.15 and 0.15, added
        // to the aim point each tick.
        speedrand = Random.Range(0, 0.15f) - Random.Range(0, 0.15f);
        xx = MainScr.PlayerObj.transform.position.x;
        yy = MainScr.PlayerObj.transform.position.y; ;
        if (yy + speedrand + hoverdist > transform.position.y)
        {
            // Speed only changes when the new value stays strictly inside the limit. On x, 12
            // steps of 0.002 reach 0.024, and the next would be 0.026, so x speed tops out at
            // 0.024.
            if (speed.y + moment.y < maxspeed.y)
            {
                speed.y += moment.y;
            }
        }

        if (yy + speedrand + hoverdist < transform.position.y)
        {
            if (speed.y - moment.y > -maxspeed.y)
            {
                speed.y -= moment.y;
            }
        }
        if (xx + speedrand > transform.position.x)
        {
            if (speed.x + moment.x < maxspeed.x)
            {

                speed.x += moment.x;
            }
        }
        if (xx + speedrand < transform.position.x)
        {
            if (speed.x - moment.x > -maxspeed.x)
            {
                speed.x -= moment.x;
            }
        }
        // speed is applied per tick without Time.deltaTime, so travel depends on the fixed tick
        // rate.
        transform.position = new Vector3(transform.position.x + speed.x, transform.position.y + speed.y, transform.position.z);
    }
    private void FixedUpdate()
    {
        if (!MainScr.isGlobalPaused())
        {
            Movement();
            step += 60f * Time.deltaTime;
            // With the default lifetime of 720 at 60 units per second, damage stops after 12
            // seconds, and the object is removed 3 seconds later, still moving.
            if (step > lifetime && !Destroy)
            {
                DestroySelf();
                Destroy = true;
            }
            if (step > lifetime + 180)
            {
                Object.Destroy(gameObject);
            }
        }
    }

    void DestroySelf()
    {
        // Turns off this object's BoxCollider and, if set, the DamageCollision object.
        GetComponent<BoxCollider>().enabled = false;

        if (DamageCollision != null)
        {
            DamageCollision.transform.gameObject.SetActive(false);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        ParryScript parryObj = other.GetComponent<ParryScript>();
        if (parryObj)
        {
            Object.Destroy(gameObject);
        }
    }
}
