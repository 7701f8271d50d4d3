/*
 * Fires a projectile from initPos toward finalPos after a delay. It detonates on arrival, or on
 * touching anything other than an enemy or a camera-lock trigger. Detonation plays sfx, hides the
 * direct damage collider, detaches and shows the explosion with the same enemy as its damage
 * source, shakes the screen, and then destroys the projectile object.
 */
using UnityEngine;
public class PoemeProjectile : MonoBehaviour
{
    public float delay;
    public float moveSpd;
    public Vector3 initPos;
    public Vector3 finalPos;
    float step;

    public GameObject DamageCollision;
    public GameObject Explosion;
    public GameObject ExplosionDamageCollision;

    bool Destroy;
    float DestroyStep;
    bool DestroyCheck;

    public AudioClip sfx;
    AudioSource source;

    BoxCollider bc;

    EnemyDamage enemyProjectile;
    EnemyDamage enemyExp;
    CommonEnemy enemy;

    void Start()
    {
        source = GetComponent<AudioSource>();
        bc = GetComponent<BoxCollider>();
        enemyProjectile = DamageCollision.GetComponent<EnemyDamage>();
        enemyExp = ExplosionDamageCollision.GetComponent<EnemyDamage>();
        transform.position = initPos;
    }

    void OnTriggerStay(Collider other)
    {
        if (!other.GetComponent<CommonEnemy>() && !other.GetComponent<triggerCameraQuadrantLock>() && !Destroy)
        {
            moveSpd = 0;
            Destroy = true;
        }
    }
    void DestroySelf()
    {
        // The owner recorded on the projectile's EnemyDamage is copied to the explosion's
        // EnemyDamage, so explosion hits are credited to the same enemy.
        enemy = enemyProjectile.enemy;
        bc.enabled = false;
        MainScr.audioHandler.PlayOneShot(source, sfx, AudioHandler.AudioType.SFX,false,true,0);
        if (DamageCollision != null)
        {
            DamageCollision.transform.gameObject.SetActive(false);
        }
        if (Explosion != null)
        {
            CameraScript.shakeScreen(20f, 7f);
            Explosion.transform.gameObject.SetActive(true);
            // Unparenting keeps the explosion alive after this object is destroyed below.
            Explosion.transform.parent = null;
            enemyExp.enemy = enemy;
        }
        // Written as Object.Destroy because the bool field Destroy hides the inherited method name
        // inside this class.
        Object.Destroy(transform.gameObject);
    }
    void FixedUpdate()
    {
        if (!MainScr.isGlobalPaused())
        {
            step += 60f * Time.deltaTime;
            if (step > delay)
            {
                transform.position = Vector3.MoveTowards(transform.position, finalPos, moveSpd * 60f * Time.deltaTime);
            }
            if (transform.position == finalPos)
            {
                Destroy = true;
            }
            if (Destroy)
            {
                DestroyStep += 60f * Time.deltaTime;
            }
            // DestroyCheck keeps DestroySelf to one call, since the object is only removed at the
            // end of the frame.
            if (DestroyStep > 2 && !DestroyCheck)
            {
                DestroySelf();
                DestroyCheck = true;
            }
        }
    }
}
