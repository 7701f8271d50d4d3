/*
 * Runs a breakable or sliding wall that is tied to save flags. A normal wall is removed on load if
 * its DestroyFlag already reads 1. Otherwise the first touch from an active melee PlayerDamage
 * breaks it, marks the flag and shows dust. An Arabella wall ignores hits and opens when
 * ArabellaFlag reads 1. In either case hit is set and the collider is switched off, and
 * FixedUpdate then slides the wall toward init_post + new_pos_vector in short steps.
 */
using UnityEngine;

public class FakeWall : MonoBehaviour
{
    public bool ArabellaWall;
    public int ArabellaFlag;
    public int DestroyFlag;
    public Vector3 new_pos_vector;
    public GameObject Mesh;
    public GameObject DustParticle;
    public ParticleSystem[] DestructionParticle;
    public AudioClip[] sfx;
    private bool hit;
    private float step;
    private float step2;
    /// <summary>
    /// Length of one move cycle in ticks; step resets once it passes this, so at 1/60 s per tick
    /// the wall moves on one tick out of six.
    /// </summary>
    private float movement_freq = 5.0f;
    private Vector3 init_post;
    private bool step_check;
    private AudioSource source;
    private AudioSourcePooler pooler;
    private BoxCollider bc;
    private Secret secret;

    void Awake()
    {
        bc = GetComponent<BoxCollider>();
        secret = GetComponent<Secret>();
        // Captured before any movement, so the slide target stays fixed while the wall moves.
        init_post = transform.position;
        pooler = GetComponent<AudioSourcePooler>();

        if (!pooler)
        {
            pooler = gameObject.AddComponent<AudioSourcePooler>();
        }

        pooler.Init(3);

        source = GetComponent<AudioSource>();
        if(!ArabellaWall && GameData.current.MomoEvent[DestroyFlag] == 1)
        {
            Destroy(gameObject);
        }
    }

    void FixedUpdate()
    {
        if (!MainScr.isGlobalPaused())
        {
            // Checked on every tick, so the wall opens as soon as the flag turns 1; this path
            // needs Secret and BoxCollider on the object.
            if (ArabellaWall && GameData.current.MomoEvent[ArabellaFlag] == 1)
            {
                secret.SetFound(true);
                secret.enabled = false;
                bc.enabled = false;
                hit = true;
            }
            if (hit)
            {
                step += (60.0f * Time.deltaTime);
                step2 += (60.0f * Time.deltaTime);
                // step2 never resets, so sliding starts only after about 90 ticks (1.5 s at 60
                // Hz). step_check then allows one move per cycle: at 1/60 s, step reaches 2 and
                // the wall moves 6/60 = 0.1 units, ticks 3 to 5 wait, and at 6 step resets.
                if(step2 > 90 && step > 1f && !step_check && transform.position != init_post + new_pos_vector)
                {
                    transform.position = Vector3.MoveTowards(transform.position, init_post + new_pos_vector, 360.0f * (1.0f / 60.0f) * Time.deltaTime);

                    //play sfx
                    if( (transform.position - MainScr.PlayerObj.transform.position).sqrMagnitude < 625)
                    {
                        // Reached only when the player is within 25 units (625 is 25 squared), so
                        // distant walls slide silently; it repeats on each move step.
                        MainScr.audioHandler.PlayOneShot(source, pooler, sfx[1], AudioHandler.AudioType.SFX);
                        CameraScript.shakeScreen(5f, 60, 0, 30f);
                    }
                    step_check = true;
                }
                if(step > movement_freq)
                {
                    step = 0;
                    step_check = false;
                }
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        PlayerDamage p = other.GetComponent<PlayerDamage>();
        // Only melee hits on a normal wall that has not been hit yet count; ranged attacks and
        // Arabella walls are ignored here.
        if (p != null && p.active && p.enabled && !p.rangedAttack && !hit && !ArabellaWall)
        {
            GameData.SetFlag(DestroyFlag, 1);
            if (secret != null) secret.enabled = false;
            MainScr.audioHandler.PlayOneShot(source, sfx[0], AudioHandler.AudioType.SFX);
            DustParticle.transform.gameObject.SetActive(true);
            hit = true;
            bc.enabled = false;
            DisableSecret();

        }
    }

    void DisableSecret()
    {
        if (secret != null)
        {
            secret.SetFound(true);
        }

    }

}
