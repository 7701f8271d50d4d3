/*
 * Drives a heavy melee enemy built on CommonEnemy. It walks toward the player at a speed read from
 * AnimMovement, and once in attack range it runs a timed punch pattern in FixedUpdate. Once
 * step2up is set, the counter step2 advances at 60 per second, and fixed thresholds on it trigger
 * a wind-up, the hitbox spawns and the end of the pattern; one-shot flags limit each spawn to a
 * single tick. The rdm field picks a single punch, a charged punch or a three-punch combo and is
 * rotated at the end of each pattern. A hurt cancels the pattern, while death plays its effects
 * once and then step3 times a closing event.
 */
using System;
using UnityEngine;

using UnityEngine.SceneManagement;

public class BigSproutlingBehaviour : CommonEnemy
{
    [Header("BigSproutlingBehaviour Stuff")]
    public bool Miniboss;
    public Vector3 WalkVector;


    /// <summary>
    /// Multiplies animMovement.speed.x when walking; see WalkTowardsPlayer.
    /// </summary>
    public float WalkSpd = 1.5f;
    /// <summary>
    /// Selects the attack pattern: 1 is a single punch, 3 a charged punch and 2 a three-punch
    /// combo. Awake sets it to 1, so the first pattern is the single punch. Pattern 1 is followed
    /// by 3, after which RNG picks 1 or 2; the combo is also followed by 3.
    /// </summary>
    public int rdm = -1;

    /// <summary>
    /// Index 0 is the regular punch hitbox, used by patterns 1 and 2; index 1 is the charged hitbox
    /// used by pattern 3. Both need an EnemyDamage component.
    /// </summary>
    public GameObject[] attack_obj_prefab;
    private Animator anim;


    /// <summary>
    /// Spawned hitboxes are kept here so that hurt and death can destroy any that are still alive.
    /// The combo uses all three fields; the other patterns use only the first.
    /// </summary>
    private GameObject attack_obj_instance;
    private GameObject attack_obj_instance2;
    private GameObject attack_obj_instance3;
    public ParticleSystem[] punchFx;
    public ParticleSystem[] ceilingFX;
    public AudioClip footstepsfx;
    public ParticleSystem ChargeWarningFX;
    public GameObject DeathFX;




    private Vector3 init_forward;
    /// <summary>
    /// One-shot guards for the running pattern. step_check3 marks the wind-up. step_check2 marks
    /// the punch in patterns 1 and 3, and step_check1, step_check2 and step_check4 mark the combo's
    /// three punches. ResetChecks clears them all.
    /// </summary>
    private bool step_check1;
    private bool step_check2;
    private bool step_check3;
    private bool step_check4;
    /// <summary>
    /// Pattern timer in 60-per-second ticks, advanced in FixedUpdate while step2up is true. Every
    /// attack threshold compares against it, and ResetChecks sets it back to 0.
    /// </summary>
    public float step2;

    /// <summary>
    /// Counts in the same units after death; past 240, which is four seconds at 60 per second, the
    /// closing death event runs.
    /// </summary>
    public float step3;

    private bool follow;
    public AnimMovement animMovement;

    private Vector3 animVelocity = Vector3.zero;

    /// <summary>
    /// Caches components and starts in Idle with animID 1. animID mirrors the clip that is playing,
    /// so later checks can avoid restarting a clip.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        animMovement = GetComponent<AnimMovement>();
        anim = GetComponent<Animator>();
        init_forward = transform.forward;
        anim.SetInteger("animID", 1);
        anim.Play("Idle");
        rdm = 1;
    }



    /// <summary>
    /// Returns to Idle with animID 1 when the current animID is 4, 6 or 7; other IDs, such as the
    /// punch's 5, are left unchanged.
    /// </summary>
    private void AnimationEnd()
    {
        if (anim.GetInteger("animID") == 4)
        {
            anim.Play("Idle");
            anim.SetInteger("animID", 1);
        }
        else if (anim.GetInteger("animID") == 6 || anim.GetInteger("animID") == 7)
        {
            anim.Play("Idle");
            anim.SetInteger("animID", 1);
        }
    }

    /// <summary>
    /// The hurt reaction reuses the Idle clip. Resetting animID to 1 makes the next walk call play
    /// Move again.
    /// </summary>
    protected override void SetHurtAnimation()
    {
        anim.SetInteger("animID", 1);
        anim.Play("Idle");
    }

    /// <summary>
    /// Clearing hurt lets FixedUpdate resume the step2up trigger and the attack pattern.
    /// </summary>
    private void SetStandardFace()
    {
        hurt = false;
    }

    /// <summary>
    /// Clears the pattern state when the hurt face is set. rdm is not touched, so the same pattern
    /// starts over later.
    /// </summary>
    private void SetHurtFace()
    {
        ResetChecks();
    }

    private void SetAttackFace()
    {

    }

    /// <summary>
    /// The animID check plays Move only on entry, so calling this every tick does not restart the
    /// clip. Horizontal velocity is facing × AnimMovement speed × WalkSpd: with facing 1, speed.x 2
    /// and WalkSpd 1.5 it is 3. Vertical velocity is kept unchanged.
    /// </summary>
    protected override void WalkTowardsPlayer()
    {
        if (anim.GetInteger("animID") != 3)
        {
            anim.Play("Move");
            anim.SetInteger("animID", 3);
        }
        velocity = new Vector3(facingDirection.x * animMovement.speed.x * WalkSpd, velocity.y, 0);
    }
    private void Move()
    {
        animMovement.StartAnimation("BigGuy-Walk-limited", 1f);
    }


    /// <summary>
    /// UnityEngine.Random.Range with int arguments excludes the upper bound, so rdm becomes 1 or 2,
    /// never 3.
    /// </summary>
    private void RNG()
    {
        rdm = UnityEngine.Random.Range(1, 3);
    }
    /// <summary>
    /// Plays the footstep clip through the shared audio handler and shakes the camera.
    /// </summary>
    private void Shake()
    {
        MainScr.audioHandler.PlayOneShot(source, footstepsfx, AudioHandler.AudioType.SFX);
        CameraScript.shakeScreen(20, 25);
    }

    /// <summary>
    /// Plays every punch effect, then each ceiling effect; null slots in ceilingFX are skipped.
    /// </summary>
    private void PunchFX()
    {
        for (int i = 0; i < punchFx.Length; i++)
        {
            punchFx[i].Play();
        }

        for (int i = 0; i < ceilingFX.Length; i++)
        {
            if (ceilingFX[i] != null)
            {
                ceilingFX[i].Play();
            }
        }
    }

    /// <summary>
    /// Puts the pattern back in its idle state: the timer is zeroed, step2up and attacking are
    /// cleared, and every one-shot guard is reopened so the next run can spawn again.
    /// </summary>
    private void ResetChecks()
    {
        step2 = 0f;
        step2up = false;
        attacking = false;

        step_check1 = false;
        step_check2 = false;
        step_check3 = false;
        step_check4 = false;
    }








    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// The hp &lt;= 0 &amp;&amp; !dead guard, together with dead being set at the end, makes the
    /// body run once. It awards XP, sets invincible and destroys the warning effect, any live
    /// hitboxes and the health bar. It then plays the death sound from a newly spawned sound object
    /// at the enemy's position and switches to the Death clip unless animID is already 4.
    /// </summary>
    protected override void EnemyDeath()
    {
        if (hp <= 0 && !dead)
        {
            Platformer3D.AddXP(xp);

            invincible = true;
            if (WarningFxInstance != null)
            {
                Destroy(WarningFxInstance.gameObject);
            }

            if (attack_obj_instance != null)
            {
                Destroy(attack_obj_instance.gameObject);
            }

            if (attack_obj_instance2 != null)
            {
                Destroy(attack_obj_instance2.gameObject);
            }
            if (attack_obj_instance3 != null)
            {
                Destroy(attack_obj_instance3.gameObject);
            }
            if (HealthBarInstance != null)
            {
                Destroy(HealthBarInstance.gameObject);
            }
            soundInstance = Instantiate(soundPrefab);
            soundInstance.transform.position = transform.position;
            MainScr.audioHandler.PlayOneShot(soundInstance.GetComponent<AudioSource>(), death_sfx, AudioHandler.AudioType.SFX);
            if (anim.GetInteger("animID") != 4)
            {
                anim.SetInteger("animID", 4);
                anim.Play("Death");
            }

            // Motion is zeroed, and DeathFX is activated and unparented so it stays at its world
            // position independent of this object.
            velocity = new Vector3(0, 0, 0);
            extraVelocity = new Vector3(0, 0, 0);
            DeathFX.transform.gameObject.SetActive(true);
            DeathFX.transform.parent = null;
            shake_time = 9999;
            CameraScript.shakeScreen(230, 25);
            dead = true;
        }


    }


    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        // Attack logic runs only while the game is unpaused and the enemy is alive; otherwise
        // velocity is zeroed.
        if (!MainScr.isGlobalPaused() && !dead)
        {
            // A hurt tick cancels the pattern and destroys the warning effect and every pending
            // hitbox, so a hit interrupts an attack partway through.
            if (hurt)
            {
                ResetChecks();
                step2 = 0;
                step2up = false;
                if(WarningFxInstance != null)
                {
                    Destroy(WarningFxInstance.gameObject);
                }
                if(attack_obj_instance != null)
                {
                    Destroy(attack_obj_instance.gameObject);
                }

                if(attack_obj_instance2 != null)
                {
                    Destroy(attack_obj_instance2.gameObject);
                }
                if(attack_obj_instance3 != null)
                {
                    Destroy(attack_obj_instance3.gameObject);
                }
            }


            FollowPlayer(1f);

            // Being in attack range while step is positive starts the pattern timer. Every pattern
            // sets step to -1 when it ends, so this cannot retrigger until step rises above 0
            // again.
            if (attack_range && step > 0 && !hurt)
            {
                step2up = true;
            }
            if(step2up && !hurt)
            {
                // Inside FixedUpdate, Time.deltaTime is the fixed step, so step2 grows by 60 per
                // second of game time whatever the frame rate. At a 0.02 s fixed step, for
                // example, it adds 1.2 per tick.
                step2 += (60f) * Time.deltaTime;
                // Wind-up after 5 ticks: movement stops, the warning effect appears EffectOffset.y
                // above the enemy, and attacking is set once through step_check3.
                if (step2 > 5f && !step_check3)
                {
                    animMovement.StopAnimation();
                    WarningFxInstance = Instantiate(WarningFxPrefab);
                    WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + EffectOffset.y, transform.position.z);
                    anim.Play("Idle");
                    anim.SetInteger("animID", 1);
                    velocity = new Vector3(0, 0, 0);
                    attacking = true;
                    step_check3 = true;
                }

                // The enemy keeps turning to the player only between 5 and 10. From 10 onward
                // facing is fixed, and the hitbox at 11 takes its rotation from facingDirection.x
                // at that moment.
                if(step2 > 5f && step2 < 10f)
                {
                    FacePlayer();
                }

                if (rdm == 1)
                {



                    if (step2 > 11f && !step_check2)
                    {



                        anim.Play("Punch");
                        anim.SetInteger("animID", 5);

                        // The hitbox spawns at the enemy and is parented with its world position
                        // kept, so it moves with the body. It is yawed ±90 degrees by
                        // facingDirection.x and linked back to this enemy. Damage is scaled on the
                        // instance: AttackDmg 10 with attack_multiplier 1.5 becomes 15.
                        attack_obj_instance = Instantiate(attack_obj_prefab[0]);
                        attack_obj_instance.transform.position = (transform.position);

                        attack_obj_instance.transform.SetParent(transform,true);
                        attack_obj_instance.transform.rotation = Quaternion.Euler(0.0f, 90.0f * facingDirection.x, 0.0f);
                        attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
                        EnemyDamage damageScr = attack_obj_instance.GetComponent<EnemyDamage>();
                        damageScr.enemy = GetComponent<CommonEnemy>();
                        damageScr.AttackDmg = damageScr.AttackDmg * attack_multiplier;

                        step_check2 = true;
                    }

                    // Pattern 1 ends at 186 ticks (3.1 seconds at 60 per second) and hands over to
                    // the charged pattern 3.
                    if (step2 > 186f)
                    {
                        attacking = false;
                        step = -1;
                        rdm = 3;
                        ResetChecks();
                    }
                }
                else if (rdm == 3)
                {
                    if (step2 > 11f && !step_check2)
                    {
                        // Same hitbox setup as pattern 1, but with the charged prefab and the
                        // charge warning particles played first.
                        ChargeWarningFX.Play();
                        anim.Play("PunchCharge");
                        anim.SetInteger("animID", 5);

                        attack_obj_instance = Instantiate(attack_obj_prefab[1]);
                        attack_obj_instance.transform.position = (transform.position);

                        attack_obj_instance.transform.SetParent(transform,true);
                        attack_obj_instance.transform.rotation = Quaternion.Euler(0.0f, 90.0f * facingDirection.x, 0.0f);
                        attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
                        EnemyDamage damageScr = attack_obj_instance.GetComponent<EnemyDamage>();
                        damageScr.enemy = GetComponent<CommonEnemy>();
                        damageScr.AttackDmg = damageScr.AttackDmg * attack_multiplier;

                        step_check2 = true;
                    }

                    // Pattern 3 has the longest run before its end check at 210 ticks; RNG then
                    // picks 1 or 2 for the next pattern.
                    if (step2 > 210f)
                    {
                        attacking = false;
                        step = -1;
                        RNG();
                        ResetChecks();
                    }
                }
                else if (rdm == 2)
                {



                    // The combo fires three punches 60 ticks apart, at 11, 71 and 131. Each goes
                    // into its own instance field and is guarded by its own flag.
                    if (step2 > 11f && !step_check1)
                    {



                        anim.Play("Punch");
                        anim.SetInteger("animID", 5);

                        attack_obj_instance = Instantiate(attack_obj_prefab[0]);
                        attack_obj_instance.transform.position = (transform.position);

                        attack_obj_instance.transform.SetParent(transform,true);
                        attack_obj_instance.transform.rotation = Quaternion.Euler(0.0f, 90.0f * facingDirection.x, 0.0f);
                        attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
                        EnemyDamage damageScr = attack_obj_instance.GetComponent<EnemyDamage>();
                        damageScr.enemy = GetComponent<CommonEnemy>();
                        damageScr.AttackDmg = damageScr.AttackDmg * attack_multiplier;

                        step_check1 = true;
                    }
                    if (step2 > 11f + 60f && !step_check2)
                    {


                        anim.Play("Punch");
                        anim.SetInteger("animID", 5);

                        attack_obj_instance2 = Instantiate(attack_obj_prefab[0]);
                        attack_obj_instance2.transform.position = (transform.position);
                        attack_obj_instance2.transform.SetParent(transform,true);
                        attack_obj_instance2.transform.rotation = Quaternion.Euler(0.0f, 90.0f * facingDirection.x, 0.0f);
                        attack_obj_instance2.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
                        EnemyDamage damageScr = attack_obj_instance2.GetComponent<EnemyDamage>();
                        damageScr.enemy = GetComponent<CommonEnemy>();
                        damageScr.AttackDmg = damageScr.AttackDmg * attack_multiplier;

                        step_check2 = true;
                    }
                    if (step2 > 60f + 60f + 11f && !step_check4)
                    {
                        anim.Play("Punch");
                        anim.SetInteger("animID", 5);
                        attack_obj_instance3 = Instantiate(attack_obj_prefab[0]);
                        attack_obj_instance3.transform.position = (transform.position);
                        attack_obj_instance3.transform.SetParent(transform,true);
                        attack_obj_instance3.transform.rotation = Quaternion.Euler(0.0f, 90.0f * facingDirection.x, 0.0f);
                        attack_obj_instance3.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
                        EnemyDamage damageScr = attack_obj_instance3.GetComponent<EnemyDamage>();
                        damageScr.enemy = GetComponent<CommonEnemy>();
                        damageScr.AttackDmg = damageScr.AttackDmg * attack_multiplier;

                        step_check4 = true;
                    }

                    // The combo ends at 260 ticks and, like pattern 1, is followed by pattern 3.
                    if (step2 > 260f)
                    {
                        attacking = false;
                        step = -1;
                        rdm = 3;
                        ResetChecks();
                    }
                }
            }




        }
        else
        {
            velocity = new Vector3(0, 0, 0);
        }

        // While dead, step3 counts up, and gravity and velocity are held at zero so the body stays
        // in place.
        if(dead)
        {
            step3 += (60f) * Time.deltaTime;
            gravity = 0;
            velocity = new Vector3(0, 0, 0);
        }


        // After 240 ticks the Miniboss variant fades out the music; SpecificDeathEvent is cleared
        // on every tick from this point on.
        if(step3 > 240)
        {
            if (Miniboss)
            {
                MainScr.MusicControllerObj.GetComponent<MusicController>().fadeOut = true;
            }
            SpecificDeathEvent = false;
        }




    }
}
