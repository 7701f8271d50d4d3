/*
 * Runs a shield-carrying enemy that blocks hits from the front and, once in range, goes through a
 * timed sequence: it warns, pauses on guard and then attacks. FixedUpdate drives the sequence with
 * step2 and the step_check flags, and each flag makes its stage fire once. A hurt tick or
 * AnimationEnd clears those flags, so the sequence can start over. Blocking is shared between the
 * sequence, WalkTowardsPlayer and OnTriggerStay, which reads it to decide whether a player hit is
 * absorbed or handed to the base class. The later methods rely on the Animator and the player's
 * Platformer3D cached in Awake.
 */
using UnityEngine;


public class FrogShieldBehaviour : CommonEnemy
{
    /// <summary>
    /// Counts down at 60 units per second in FixedUpdate; when it reaches zero it is clamped to 0
    /// and actionCheck is cleared.
    /// </summary>
    public float AIBuffer;
    public bool actionCheck;
    public GameObject WeaponInstance;
    public GameObject ShieldInstance;
    public ParticleSystem BlockPS;
    public AudioClip blocksfx;
    [HeaderAttribute("----FrogShield Stuff----")]
    public float pauseTime = 60f;
    /// <summary>
    /// True while the shield is up; OnTriggerStay only absorbs frontal hits while it is set.
    /// </summary>
    public bool Blocking = true;

    private Animator anim;

    private GameObject attack_obj_instance;
    public GameObject attack_obj_prefab;
    private Vector3 init_forward;
    private bool step_check1;
    private bool step_check2;
    private bool step_check3;
    private bool step_check4;
    /// <summary>
    /// Timer for the attack sequence; it rises 60 units per second only while step2up is set and is
    /// reset to 0 on hurt or in AnimationEnd.
    /// </summary>
    private float step2;

    private Platformer3D p3d;

    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();
        anim = GetComponent<Animator>();
        init_forward = transform.forward;
        // The player object must exist when this enemy wakes; OnTriggerStay compares facing
        // directions through this reference.
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();

        anim.SetInteger("animID", 1);
        anim.Play("Idle (1)", -1, 0f);


        // Reparenting the block particles to the shield keeps them at the shield, 1.25 up and 1
        // forward in its local space.
        BlockPS.transform.SetParent(ShieldInstance.transform);
        BlockPS.transform.localPosition = new Vector3(0,1.25f, 1);
    }

    protected override void SetHurtAnimation()
    {
        anim.Play("Hurt (4)", -1, 0f);
        anim.SetInteger("animID", 4);
    }

    void AnimationEnd()
    {
        // Returns to the guarding idle state and clears every sequence flag and timer. step is set
        // to -120, so the step > 0 condition that starts the sequence fails until step rises past
        // 0 again.
        Blocking = true;
        anim.Play("Idle (1)", -1, 0f);
        anim.SetInteger("animID", 1);
        ResetAlert();

        ResetChecks();
        step = -120f;
        step2 = 0f;
        step2up = false;
        attacking = false;
    }

    void SetStandardFace()
    {
        hurt = false;
    }

    void SetHurtFace()
    {
        // Stops movement on injury and clears the stage flags, so an interrupted sequence restarts
        // from its first stage.
        velocity = new Vector3(0f, 0f, 0f);
        ResetChecks();
    }

    void SetAttackFace()
    {

    }

    void ResetChecks()
    {
        step_check1 = false;
        step_check2 = false;
        step_check3 = false;
        step_check4 = false;
    }

    protected override void WalkTowardsPlayer()
    {
        // Play with time 0 restarts the clip, so it is only called when the run state is not
        // already active; otherwise the run would restart on every call.
        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Run (3)"))
        {
            anim.Play("Run (3)", -1, 0f);
        }
        // Running drops the guard, so a moving enemy can be hit from the front.
        Blocking = false;
        float speed = 10f;

        // Moves at speed 10 in the facing direction, keeping the current vertical velocity and
        // zero depth.
        velocity = new Vector3(facingDirection.x * speed, velocity.y, 0);
    }

    protected override void Update()
    {
        base.Update();

    }


    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        // Shifts every threshold below back by 40. The warning threshold becomes -5, the pause and
        // attack thresholds both become 5, and the unguard threshold becomes 30.
        float block_reaction_time = 40f;

        if (!MainScr.isGlobalPaused())
        {
            if (AIBuffer > 0)
            {
                // In FixedUpdate, Time.deltaTime is the fixed step, so this counts 60 units per
                // second at any tick rate.
                AIBuffer -= 60f * Time.deltaTime;
            }
            else if (AIBuffer <= 0)
            {
                AIBuffer = 0;
                actionCheck = false;
            }

            FollowPlayer(5f);
            if (hurt)
            {
                // An injury cancels the sequence: stage flags, step2 and step2up are cleared, and
                // any pending warning icon or attack hitbox is destroyed.
                ResetChecks();

                step2 = 0f;
                step2up = false;

                if (WarningFxInstance != null)
                {
                    Destroy(WarningFxInstance.gameObject);
                }

                if (attack_obj_instance != null)
                {
                    Destroy(attack_obj_instance.gameObject);
                }
            }

            if (attack_range && step > 0 && !hurt)
            {
                // Once set, step2up stays true until hurt or AnimationEnd clears it, so leaving
                // range does not stop a sequence that has started.
                step2up = true;
            }

            // Attacks after lunging at player + pausing for player to charge counter-reaction
            if (step2up && !hurt)
            {
                step2 += 60f * Time.deltaTime;
                // Pauses movement and stands for a bit to allow queuing counter-reactions
                if (step2 > (5) && !step_check3)
                {
                    Blocking = true;
                    FacePlayer();
                    anim.Play("Idle (1)", -1, 0f);
                    anim.SetInteger("animID", 1);
                    velocity = new Vector3(0f, 0f, 0f);
                    step_check3 = true;
                }

                // Flashes a counter-reaction icon to slash
                if (step2 > (35f - block_reaction_time) && !step_check4)
                {
                    // Because the threshold is -5, the icon spawns on the first tick step2up is
                    // set, before the pause stage.
                    WarningFxInstance = Instantiate(WarningFxPrefab);
                    WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z);
                    step_check4 = true;
                }

                if (step2 > 70f - block_reaction_time)
                {
                    // Once step2 is past 30, the guard is lowered on every tick until AnimationEnd
                    // raises it again.
                    Blocking = false;
                }

                // Attacks
                if (step2 > (45f - block_reaction_time) && !step_check2)
                {
                    // The attack threshold equals the pause threshold, so both stages fire on the
                    // same tick. This block runs second, so the attack animation replaces the idle
                    // one and Blocking ends false.
                    Blocking = false;
                    attacking = true;
                    anim.Play("Attack (5)", -1, 0f);
                    anim.SetInteger("animID", 5);
                    attack_obj_instance = Instantiate(attack_obj_prefab);
                    attack_obj_instance.transform.position = transform.position;
                    // Keeping world position while parenting makes the hitbox move with the enemy;
                    // a yaw of 90 times facingDirection.x turns it to +90 or -90 degrees.
                    attack_obj_instance.transform.SetParent(transform, true); //Moves with enemy
                    attack_obj_instance.transform.rotation = Quaternion.Euler(0f, 90 * facingDirection.x, 0f);
                    // EnemyDamage.enemy links the hitbox back to this enemy.
                    attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
                    step_check2 = true;
                }

            }
        } else
        {
            // While the game is globally paused, the enemy is held still.
            velocity = new Vector3(0f, 0f, 0f);
        }


    }

    protected override void OnTriggerStay(Collider other)
    {
        PlayerDamage pd = other.GetComponent<PlayerDamage>();
        if (pd != null && !InstancesHit.Contains(other.gameObject))
        {
            bool FacingPlayer;
            // Equal facing signs mean both face the same way, which counts as a hit from behind;
            // opposite signs count as facing the player.
            if (facingDirection.x == p3d.facingDirection.x)
            {
                FacingPlayer = false;
            } else
            {
                FacingPlayer = true;
            }


            if (FacingPlayer)
            {
                if (Blocking)
                {
                    // A block plays particles, a short combat pause, sound, screen shake and
                    // rumble, and the base damage handler is not called.
                    BlockPS.Play();
                    MainScr.sys_combatpaused = 10f;
                    MainScr.audioHandler.PlayOneShot(source, blocksfx, AudioHandler.AudioType.SFX, false, true, 0f);
                    CameraScript.shakeScreen(20f, 20, 0, 30f);
                    Controller.setRumble(0.55f, 0.55f, 0.2f, 0);

                    if (other.transform.parent != null)
                    {
                        // If this GameObject has a parent, make an FX around it
                        AddHit(other.transform.parent.gameObject);
                    }

                    // If this GameObject has a direct FX component, make an FX around it
                    AddHit(other.transform.gameObject);

                    // Every child of the hitbox is also passed to AddHit, after its parent and the
                    // object itself, before CleanUpHits runs.
                    for (int i = 0; i < other.transform.childCount; i++)
                    {
                        if (other.transform.GetChild(i).gameObject != null)
                        {
                            AddHit(other.transform.GetChild(i).gameObject);
                        }
                    }

                    CleanUpHits();
                }
                else if (Blocking == false)
                {
                    base.OnTriggerStay(other);
                }

            } else
            {
                base.OnTriggerStay(other);
            }
        }
    }

}
