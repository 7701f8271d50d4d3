/*
 * Drives a melee enemy built on CommonEnemy. Each physics step it follows the player. Once the
 * player is in attack range and step is above zero, it runs a timed sequence counted in step2: it
 * shows a warning, turns to face the player, plays a melee animation, spawns two damage objects in
 * turn, then returns to idle. Getting hurt cancels the sequence and destroys what it spawned.
 * AnimationEnd can also close the attack when the melee animation finishes. The step_check flags
 * make each stage fire once per sequence.
 */
using UnityEngine;

public class ShotelBakmanBehaviour : CommonEnemy
{
    [Header("ShotelBakmanBehaviour")]
    public AudioClip[] sfx;

    /// <summary>
    /// Set active with a large reset timer on every unpaused physics step, not only while
    /// attacking.
    /// </summary>
    public AfterImage gc;
    public GameObject FaceInstance;
    public GameObject WeaponInstance;
    public GameObject[] attack_obj_prefab;
    /// <summary>
    /// Slot 0 holds the melee hit and slot 1 the later hit; the hurt branch reads both indexes, so
    /// the array needs at least two slots.
    /// </summary>
    public GameObject[] attack_obj_instance;
    /// <summary>
    /// Once-per-sequence guards: check1 for the warning, check2 for the first hit, check3 for the
    /// second hit.
    /// </summary>
    bool step_check1;
    bool step_check2;
    bool step_check3;
    bool step_check4;
    /// <summary>
    /// Attack timeline counter, advanced by 60 times the elapsed seconds, so it grows by about one
    /// per sixtieth of a second.
    /// </summary>
    public float step2;

    public Animator anim;

    protected override void Awake()
    {
        base.Awake();
        anim = GetComponent<Animator>();
        // animID 9 marks idle; the other values used here are 4 for hurt, 8 for melee and 10 for
        // running, and AnimationEnd branches on them.
        anim.SetInteger("animID", 9);
        anim.Play("ShotelIdle", -1, 0f);
    }

    private void AnimationEnd()
    {
        // After the hurt animation only the idle pose is restored; the attack state is cleared by
        // the hurt branch in FixedUpdate instead.
        if (anim.GetInteger("animID") == 4)
        {
            anim.Play("ShotelIdle", -1, 0);
            anim.SetInteger("animID", 9);
        }
        else if (anim.GetInteger("animID") == 8)
        {
            // When the melee animation ends, the attack is closed the same way as the step2
            // timeout in FixedUpdate, leaving step at 20 so it stays above the step > 0 attack
            // gate.
            anim.Play("ShotelIdle", -1, 0);
            anim.SetInteger("animID", 9);

            ResetChecks();
            step = 20;
            step2 = 0;
            step2up = false;
            attacking = false;
        }
    }

    protected override void SetHurtAnimation()
    {
        anim.SetInteger("animID", 4);
        anim.Play("Bakman Hurt (4)", -1, 0);
    }

    void SetStandardFace()
    {
        FaceInstance.GetComponent<TextureSwap>().Swap(0);
        // Clearing hurt here is what stops FixedUpdate from cancelling the attack sequence every
        // step.
        hurt = false;
    }

    void SetHurtFace()
    {
        ResetChecks();
        FaceInstance.GetComponent<TextureSwap>().Swap(1);
    }

    void SetAttackFace()
    {
    }

    protected override void WalkTowardsPlayer()
    {

        // The run cross-fade is only started when switching into it, so calling this every step
        // does not restart the clip.
        if (anim.GetInteger("animID") != 10)
        {
            anim.CrossFade("Assassin Run (10)", 0.05f, -1, 0f);
            anim.SetInteger("animID", 10);
        }

        float WalkSpeed = 6.5f;
        velocity = new Vector3(facingDirection.x * WalkSpeed, velocity.y, 0);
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
        if (!MainScr.isGlobalPaused())
        {

            gc.active = true;
            gc.resetTimer = 999;


            FollowPlayer();

            if (hurt)
            {
                ResetChecks();
                step2 = 0;
                step2up = false;
                if (WarningFxInstance != null)
                {
                    Destroy(WarningFxInstance.gameObject);
                }
                if (attack_obj_instance[0] != null)
                {
                    Destroy(attack_obj_instance[0].gameObject);
                }
                if (attack_obj_instance[1] != null)
                {
                    Destroy(attack_obj_instance[1].gameObject);
                }
            }

            // Entering range with step above zero starts the sequence; once step2up is set it runs
            // to its end even if the player leaves range.
            if (attack_range && step > 0)
            {
                step2up = true;
            }

            if (step2up)
            {
                step2 += 60 * Time.deltaTime;

                if (step2 > 1 && !step_check1)
                {
                    WarningFxInstance = Instantiate(WarningFxPrefab);
                    WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
                    anim.Play("ShotelIdle", -1, 0);
                    anim.SetInteger("animID", 9);

                    velocity = new Vector3(0, 0, 0);
                    attacking = true;

                    step_check1 = true;
                }

                // sub moves every later threshold 50 earlier: melee above 15, second hit above 55,
                // finish above 130.
                float sub = 50;

                // Facing only updates in this window, so the direction is settled before the melee
                // at 15 reads facingDirection.
                if (step2 > 5f && step2 < 15f)
                {
                    FacePlayer();
                }

                if (step2 > 65 - sub && !step_check2)
                {
                    anim.Play("ShotelMelee", -1, 0);
                    anim.SetInteger("animID", 8);
                    attack_obj_instance[0] = Instantiate(attack_obj_prefab[0]);
                    attack_obj_instance[0].transform.position = transform.position;
                    // Parenting with worldPositionStays true keeps the hit object following the
                    // enemy while it exists.
                    attack_obj_instance[0].transform.SetParent(transform, true);
                    // Yaw becomes 90 for a facingDirection.x of 1 and -90 for -1, pointing the hit
                    // object toward the facing side.
                    attack_obj_instance[0].transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
                    attack_obj_instance[0].GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();

                    EnemyDamage EnmDmg = attack_obj_instance[0].GetComponent<EnemyDamage>();
                    EnmDmg.enemy = GetComponent<CommonEnemy>();
                    // The new instance starts with the prefab's AttackDmg, so each spawn is scaled
                    // by attack_multiplier exactly once.
                    EnmDmg.AttackDmg = EnmDmg.AttackDmg * attack_multiplier;

                    float side = facingDirection.x;
                    Vector3 rot = attack_obj_instance[0].transform.GetChild(0).transform.localRotation.eulerAngles;
                    // Sets the child's x tilt by facing side; an x angle of 30 with
                    // facingDirection.x of -1 becomes -30, mirroring the swing.
                    rot.x = rot.x * Mathf.Sign(rot.x) * side;
                    attack_obj_instance[0].transform.GetChild(0).transform.localRotation = Quaternion.Euler(rot);
                    step_check2 = true;
                }

                if (step2 > 105 - sub && !step_check3)
                {
                    // The second hit comes 40 units of step2 after the first and is set up the
                    // same way from prefab slot 1.
                    attack_obj_instance[1] = Instantiate(attack_obj_prefab[1]);
                    attack_obj_instance[1].transform.position = transform.position;
                    attack_obj_instance[1].transform.SetParent(transform, true);
                    attack_obj_instance[1].transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
                    attack_obj_instance[1].GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();

                    EnemyDamage EnmDmg = attack_obj_instance[1].GetComponent<EnemyDamage>();
                    EnmDmg.enemy = GetComponent<CommonEnemy>();
                    EnmDmg.AttackDmg = EnmDmg.AttackDmg * attack_multiplier;

                    float side = facingDirection.x;
                    Vector3 rot = attack_obj_instance[1].transform.GetChild(0).transform.localRotation.eulerAngles;
                    rot.x = rot.x * Mathf.Sign(rot.x) * side;
                    attack_obj_instance[1].transform.GetChild(0).transform.localRotation = Quaternion.Euler(rot);

                    step_check3 = true;
                }

                // Timeout end of the sequence above 130; it performs the same reset as the melee
                // branch in AnimationEnd.
                if (step2 > 180 - sub)
                {
                    anim.Play("ShotelIdle", -1, 0);
                    anim.SetInteger("animID", 9);

                    ResetChecks();
                    step = 20;
                    step2 = 0;
                    step2up = false;
                    attacking = false;
                }
            }
        }
        else {
            // While paused, motion is zeroed so the enemy does not keep moving.
            velocity = new Vector3(0, 0, 0);
        }
    }
}
