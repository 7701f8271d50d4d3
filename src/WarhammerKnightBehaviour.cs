/*
 * Enemy behaviour for a hammer-wielding knight, built on CommonEnemy's movement and state. When
 * the player is in attack range and step is above zero, step2up starts the step2 timer. Past 5 the
 * knight stops and shows a warning, and past 10 it swings with a hitbox parented to itself. Past
 * 125 it picks at random between ending the attack, thrusting with a second hitbox, or backdashing
 * with an after-image. Past 220 everything resets to idle. Getting hurt clears the checks and the
 * timer and destroys any live warning or hitbox, and animID tracks the clip being played.
 */
using UnityEngine;

public class WarhammerKnightBehaviour : CommonEnemy
{
    [Header("WarhammerKnightBehaviour Stuff")]
    public GameObject WeaponInstance;
    /// <summary>
    /// Replaced in Awake with this object's Animator, overriding any inspector value.
    /// </summary>
    public Animator anim;
    GameObject attack_obj_instance;
    public GameObject attack_obj_prefab;
    public GameObject attack_obj_prefab2;
    Vector3 init_forward;
    /// <summary>
    /// step_check2, 3 and 4 each gate one timed step of the attack so it fires once per cycle;
    /// ResetChecks clears all of them.
    /// </summary>
    public bool step_check1;
    public bool step_check2;
    public bool step_check3;
    public bool step_check4;
    /// <summary>
    /// Attack timer in 60-per-second ticks, advanced only while step2up is true and the knight is
    /// not hurt.
    /// </summary>
    public float step2;
    /// <summary>
    /// The follow-up chosen for the current cycle, from 1 to 3.
    /// </summary>
    int pattern;
    public AfterImage gc;
    public AudioClip sfx;

    protected override void Awake()
    {
        base.Awake();
        anim = GetComponent<Animator>();
        init_forward = transform.forward;
        anim.SetInteger("animID", 1);
        anim.Play("WarhammerIdle", -1, 0);
    }

    /// <summary>
    /// Only animID 4 (hurt) leads back to idle here; the swing's ID 5 leaves the state unchanged.
    /// </summary>
    void AnimationEnd()
    {
        if (anim.GetInteger("animID") == 4)
        {
            anim.Play("WarhammerIdle", -1, 0);
            anim.SetInteger("animID", 1);
        }
        if (anim.GetInteger("animID") == 5)
        {
        }
    }

    /// <summary>
    /// animID 4 is the value AnimationEnd checks to return to idle.
    /// </summary>
    protected override void SetHurtAnimation()
    {
        anim.SetInteger("animID", 4);
        anim.Play("WarhammerHurt", -1, 0);
    }

    void SetStandardFace()
    {
        hurt = false;
    }

    void SetHurtFace()
    {
        ResetChecks();
    }

    void SetAttackFace()
    {
    }

    protected override void WalkTowardsPlayer()
    {
        // The run clip restarts only when animID is not already 3, so it isn't replayed every
        // tick; switching into running also clears the attack checks.
        if (anim.GetInteger("animID") != 3)
        {
            ResetChecks();
            anim.Play("WarhammerRun", -1, 0);
            anim.SetInteger("animID", 3);
        }
        float runsp = 6f;
        // Horizontal speed of 6 in the facing direction; vertical velocity is kept and z is
        // zeroed.
        velocity = new Vector3(facingDirection.x * runsp, velocity.y, 0);
    }

    void ResetChecks()
    {
        step_check1 = false;
        step_check2 = false;
        step_check3 = false;
        step_check4 = false;
    }

    protected override void Update()
    {
        base.Update();
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (MainScr.isGlobalPaused() == false)
        {
            FollowPlayer(5f);
            // A hit aborts the attack in progress: the timer returns to zero and the warning and
            // hitbox are removed, so the sequence starts over once hurt clears.
            if (hurt == true)
            {
                ResetChecks();
                step2 = 0;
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
            // Only starts the timer; once step2up is set, the sequence runs to its end even if the
            // player leaves range.
            if (attack_range == true && step > 0 && hurt == false)
            {
                step2up = true;
            }
            if (step2up == true && hurt == false)
            {
                step2 += (1 * (60 * Time.deltaTime));
                // Past 5 ticks the knight stands still in idle and shows the warning 1 unit above
                // itself.
                if (step2 > 5 && step_check3 == false)
                {
                    WarningFxInstance = (GameObject)Object.Instantiate(WarningFxPrefab);
                    WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
                    anim.Play("WarhammerIdle", -1, 0);
                    anim.SetInteger("animID", 1);
                    velocity = new Vector3(0, 0, 0);
                    step_check3 = true;
                }
                // Facing is updated on each tick while step2 lies between 5 and 6.
                if (step2 > 5 && step2 < 6)
                {
                    FacePlayer();
                }
                if (step2 > 10 && step_check2 == false)
                {
                    FacePlayer();
                    attacking = true;
                    anim.Play("WarhammerSwing", -1, 0);
                    anim.SetInteger("animID", 5);
                    // The hitbox is parented with its world position kept and turned 90 ×
                    // facingDirection.x degrees about y. Its damage is scaled by
                    // attack_multiplier, so 10 × 1.5 gives 15.
                    attack_obj_instance = (GameObject)Object.Instantiate(attack_obj_prefab);
                    attack_obj_instance.transform.position = transform.position;
                    attack_obj_instance.transform.SetParent(transform, true);
                    attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
                    EnemyDamage band = attack_obj_instance.GetComponent<EnemyDamage>();
                    band.enemy = GetComponent<CommonEnemy>();
                    band.AttackDmg *= attack_multiplier;
                    step_check2 = true;
                }
                    if (step2 > 125 && step_check4 == false)
                    {
                        // Integer Random.Range excludes the upper bound, so the result is 1, 2 or
                        // 3 with equal chance.
                        pattern = Random.Range(1, 4);
                    if (pattern == 1)
                    {
                        anim.Play("WarhammerIdle", -1, 0);
                        anim.SetInteger("animID", 1);
                        ResetChecks();
                        // step is zeroed, and the range check above needs it above zero before
                        // another cycle can start.
                        step = 0;
                        step2 = 0;
                        step2up = false;
                        attacking = false;
                    }
                    else if (pattern == 2)
                    {
                        FacePlayer();
                        anim.Play("WarhammerThrust", -1, 0);
                        attack_obj_instance = (GameObject)Object.Instantiate(attack_obj_prefab2);
                        attack_obj_instance.transform.position = transform.position;
                        attack_obj_instance.transform.SetParent(transform, true);
                        attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
                        EnemyDamage band = attack_obj_instance.GetComponent<EnemyDamage>();
                        band.enemy = GetComponent<CommonEnemy>();
                        band.AttackDmg *= attack_multiplier;
                    }
                    else if (pattern == 3)
                    {
                        // The backdash clears attacking right away and turns on the after-image
                        // with a timer of 20.
                        attacking = false;
                        FacePlayer();
                        MainScr.audioHandler.PlayOneShot(source, sfx, AudioHandler.AudioType.SFX);
                        anim.Play("WarhammerBackdash", -1, 0);
                        gc.active = true;
                        gc.resetTimer = 20;
                    }
                    step_check4 = true;
                    }

                if (step2 > 125 && step2 < 130)
                {
                    if (pattern == 3)
                    {
                        // While step2 is between 125 and 130, velocity.x moves 12 per tick against
                        // the facing direction: facing right (x = 1), it drops by 12 on each of
                        // those ticks.
                        velocity.x += 12 * (facingDirection.x * -1);
                    }
                }

                    if (step2 > 145)
                    {
                        attacking = false;
                    }
                    // Past 220 the cycle ends the same way as pattern 1, and the knight stays idle
                    // until the range check starts it again.
                    if (step2 > 220)
                    {
                        anim.Play("WarhammerIdle", -1, 0);
                        anim.SetInteger("animID", 1);
                        ResetChecks();
                        step = 0;
                        step2 = 0;
                        step2up = false;
                        attacking = false;
                    }
                }
        }
            else
            {
                // While the game is globally paused, the knight's velocity is held at zero.
                velocity = new Vector3(0, 0, 0);
            }
    }
}
