/*
 * An enemy that stays hidden until alerted, then reveals itself, runs at the player and, once in
 * attack range, plays a three-hit melee combo whose hitboxes are spawned on a timer. FixedUpdate
 * drives everything in order: the one-time reveal when alert turns on, following the player,
 * cancelling the combo while hurt, and advancing the combo counter step2 past fixed thresholds.
 * Each threshold fires once, guarded by a step_check flag, and instantiates one attack prefab
 * parented to the enemy. AnimationEnd clears that state when the combo animation (animID 8) ends,
 * and step, hurt, attack_range and velocity come from CommonEnemy.
 */
using UnityEngine;

public class AssassinBakmanBehaviour : CommonEnemy
{
    [Header("Assassin Bakman Stuff")]
    public bool spawned;

    public AudioClip[] sfx;

    public GameObject lightSpr;

    public GameObject lockOnObj;

    public GameObject spawnParticle;

    public GameObject FaceInstance;
    public GameObject WeaponInstance;

    public int ComboNumber = 3;
    private Vector3 init_forward;
    public GameObject[] attack_obj_instance;
    public GameObject[] attack_obj_prefab;
    /// <summary>
    /// Each flag makes one combo stage (warning, hit 1, hit 2, hit 3) fire only once per combo;
    /// ResetChecks clears all four.
    /// </summary>
    private bool step_check1, step_check2, step_check3, step_check4;
    /// <summary>
    /// Combo timer in 60ths of a second, counted up only while step2up is set.
    /// </summary>
    private float step2;

    public Animator anim;
    private CharacterController cc;
    private BoxCollider bc;

    public GameObject ac;
    public GameObject col;

    protected override void Awake()
    {
        base.Awake();

        cc = GetComponent<CharacterController>();
        bc = GetComponent<BoxCollider>();

        // The model and CharacterController start in the same state as spawned, so an unspawned
        // enemy is invisible and has no collision until the reveal in FixedUpdate.
        this.ModelObj.transform.gameObject.SetActive(spawned);
        cc.enabled = spawned;
        anim = GetComponent<Animator>();

        init_forward = transform.forward;

        // animID mirrors the current clip; other methods read it to tell which animation is
        // playing and avoid restarting it.
        anim.SetInteger("animID", 9);
        anim.Play("Assassin Idle (9)", -1, 0f);

    }

    private void AnimationEnd()
    {
        // animID 4 is the hurt clip set by SetHurtAnimation, so when it ends the enemy returns to
        // idle.
        if (anim.GetInteger("animID") == 4)
        {
            anim.Play("Assassin Idle (9)", -1, 0f);
            anim.SetInteger("animID", 9);
        }
        else if (anim.GetInteger("animID") == 8)
        {
            // When the combo clip ends, all combo state is cleared so a new combo can start; step
            // is set to 20 because the attack-range check in FixedUpdate only arms a combo while
            // step > 0.
            anim.Play("Assassin Idle (9)", -1, 0f);
            anim.SetInteger("animID", 9);
            ResetChecks();
            step = 20f;

            step2 = 0;
            step2up = false;
            attacking = false;
        }
    }

    protected override void SetHurtAnimation()
    {
        anim.SetInteger("animID", 4);
        anim.Play("Bakman Hurt (4)", -1, 0f);
    }

    private void SetStandardFace()
    {
        if (spawned)
            FaceInstance.GetComponent<TextureSwap>().Swap(0);

        // Clearing hurt here stops FixedUpdate from cancelling the combo on every frame.
        hurt = false;
    }

    private void SetHurtFace()
    {
        ResetChecks();
        if (spawned)
            FaceInstance.GetComponent<TextureSwap>().Swap(1);
    }

    private void SetAttackFace()
    {
    }

    protected override void WalkTowardsPlayer()
    {
        // Only crossfade when the run clip is not already active, otherwise the clip would restart
        // every frame.
        if (anim.GetInteger("animID") != 10)
        {
            anim.CrossFade("Assassin Run (10)", 0.05f);
            anim.SetInteger("animID", 10);
        }

        float speed = 6.5f;
        float accel = 100.0f * 2;

        // Keeping velocity.y leaves vertical motion to the base physics; z is forced to 0 so the
        // enemy stays on its plane.
        velocity = new Vector3(facingDirection.x * speed, velocity.y, 0);
    }

    private void ResetChecks()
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

        // On death, any hitboxes still alive are removed; the array must have at least three
        // slots.
        if (hp <= 0)
        {
            if (attack_obj_instance[0] != null)
                Destroy(attack_obj_instance[0].gameObject);
            if (attack_obj_instance[1] != null)
                Destroy(attack_obj_instance[1].gameObject);
            if (attack_obj_instance[2] != null)
                Destroy(attack_obj_instance[2].gameObject);
        }

        if (!MainScr.isGlobalPaused())
        {
            //Spawn Stuff
            if (alert == true && spawned == false)
            {
                // One-time reveal: turn on collision, visuals and the spawn effect, then set
                // spawned so this block never runs again.
                cc.enabled = true;
                bc.enabled = true;
                lightSpr.transform.gameObject.SetActive(true);
                ac.transform.gameObject.SetActive(true);
                col.transform.gameObject.SetActive(true);
                spawnParticle.transform.gameObject.SetActive(true);
                ModelObj.transform.gameObject.SetActive(true);

                CameraScript.VerticalshakeScreen(30, 15);

                collisionDmg = GetComponentInChildren<EnemyDamage>();

                MainScr.audioHandler.PlayOneShot(source, sfx[0], AudioHandler.AudioType.SFX);

                FacePlayer();
                // A negative step stops the attack-range check, which needs step > 0, from
                // starting a combo right after the reveal.
                step = -30;
                spawned = true;
            }

            FollowPlayer();

            // While hurt, the combo is cancelled every frame: counter and flags reset, warning and
            // hitboxes destroyed.
            if (hurt)
            {
                ResetChecks();
                step2 = 0;
                step2up = false;
                if (WarningFxInstance!=null)
                {
                    Destroy(WarningFxInstance.gameObject);
                }
                if (attack_obj_instance[0] != null)
                    Destroy(attack_obj_instance[0].gameObject);
                if (attack_obj_instance[1] != null)
                    Destroy(attack_obj_instance[1].gameObject);
                if (attack_obj_instance[2] != null)
                    Destroy(attack_obj_instance[2].gameObject);
            }

            if (attack_range && step > 0)
            {
                // Once armed, step2up stays true until AnimationEnd or the hurt branch clears it,
                // so the combo finishes even if the player leaves range.
                step2up = true;
            }

            if (step2up)
            {
                // Frame-rate independent: +1 per frame at 60 fps, +2 per frame at 30 fps.
                step2 += 60 * Time.deltaTime;
                // First stage, about one frame in: show the warning above the enemy, stop and idle
                // while the attack winds up.
                if (step2 > 1 && !step_check1)
                {
                    WarningFxInstance = Instantiate(WarningFxPrefab);
                    WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);

                    anim.Play("Assassin Idle (9)", -1, 0f);
                    anim.SetInteger("animID", 9);
                    velocity = new Vector3(0, 0, 0);
                    attacking = true;
                    step_check1 = true;
                }

                // reducer moves every threshold 50 earlier: face the player between 5 and 15, hit
                // 1 after 15, face again between 65 and 70, hit 2 after 75, face between 140 and
                // 150, hit 3 after 160.
                float reducer = 50;

                //attack prep facing thing
                if (step2 > (65f - reducer) - 10f && step2 < (65f - reducer))
                {
                    FacePlayer();
                }


                if (step2 > (65f - reducer) && step_check2 == false)
                {
                    // The combo clip starts together with the first hitbox; its end calls
                    // AnimationEnd with animID 8.
                    anim.Play("Melee Combo (8)", -1, 0f);
                    anim.SetInteger("animID", 8);

                    attack_obj_instance[0] = Instantiate(attack_obj_prefab[0]);
                    attack_obj_instance[0].transform.position = transform.position;
                    // Parenting with worldPositionStays true keeps the hitbox at the enemy's
                    // position and makes it move with the enemy.
                    attack_obj_instance[0].transform.SetParent(transform, true);
                    // Yaw of 90 times facing.x: facing right (1) gives 90°, facing left (-1) gives
                    // -90°.
                    attack_obj_instance[0].transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
                    attack_obj_instance[0].GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();

                    EnemyDamage dmg = attack_obj_instance[0].GetComponent<EnemyDamage>();
                    dmg.enemy = GetComponent<CommonEnemy>();
                    // Each instance is new, so the prefab's damage is scaled by attack_multiplier
                    // only once.
                    dmg.AttackDmg = dmg.AttackDmg * attack_multiplier;

                    float FacingDirectionX = facingDirection.x;
                    Vector3 fixer = attack_obj_instance[0].transform.GetChild(0).transform.localRotation.eulerAngles;
                    // x times its own sign is its absolute value, then it takes the facing sign:
                    // 30 facing left gives -30. The same angle goes to three children, so each
                    // attack prefab needs at least three.
                    fixer.x = fixer.x * Mathf.Sign(fixer.x) * FacingDirectionX;
                    attack_obj_instance[0].transform.GetChild(0).transform.localRotation = Quaternion.Euler(fixer);
                    attack_obj_instance[0].transform.GetChild(1).transform.localRotation = Quaternion.Euler(fixer);
                    attack_obj_instance[0].transform.GetChild(2).transform.localRotation = Quaternion.Euler(fixer);
                    step_check2 = true;
                }

                if (step2 > (115f - reducer) && step2 < (120f - reducer))
                {
                    FacePlayer();
                }
                if (step2 > (135f - reducer - 10f) && step_check3 == false)
                {
                    attack_obj_instance[1] = Instantiate(attack_obj_prefab[1]);
                    attack_obj_instance[1].transform.position = transform.position;
                    attack_obj_instance[1].transform.SetParent(transform, true);
                    attack_obj_instance[1].transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
                    attack_obj_instance[1].GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();

                    EnemyDamage dmg = attack_obj_instance[1].GetComponent<EnemyDamage>();
                    dmg.enemy = GetComponent<CommonEnemy>();
                    dmg.AttackDmg = dmg.AttackDmg * attack_multiplier;

                    float FacingDirectionX = facingDirection.x;
                    Vector3 fixer = attack_obj_instance[1].transform.GetChild(0).transform.localRotation.eulerAngles;
                    fixer.x = fixer.x * Mathf.Sign(fixer.x) * FacingDirectionX;
                    attack_obj_instance[1].transform.GetChild(0).transform.localRotation = Quaternion.Euler(fixer);
                    attack_obj_instance[1].transform.GetChild(1).transform.localRotation = Quaternion.Euler(fixer);
                    attack_obj_instance[1].transform.GetChild(2).transform.localRotation = Quaternion.Euler(fixer);
                    step_check3 = true;
                }

                if (step2 > (190f - reducer) && step2 < (200f - reducer))
                {
                    FacePlayer();
                }
                if (step2 > (220f - reducer - 10f) && step_check4 == false)
                {
                    attack_obj_instance[2] = Instantiate(attack_obj_prefab[2]);
                    attack_obj_instance[2].transform.position = transform.position;
                    attack_obj_instance[2].transform.SetParent(transform, true);
                    attack_obj_instance[2].transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
                    attack_obj_instance[2].GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();


                    EnemyDamage dmg = attack_obj_instance[2].GetComponent<EnemyDamage>();
                    dmg.enemy = GetComponent<CommonEnemy>();
                    dmg.AttackDmg = dmg.AttackDmg * attack_multiplier;

                    float FacingDirectionX = facingDirection.x;
                    Vector3 fixer = attack_obj_instance[2].transform.GetChild(0).transform.localRotation.eulerAngles;
                    fixer.x = fixer.x * Mathf.Sign(fixer.x) * FacingDirectionX;
                    attack_obj_instance[2].transform.GetChild(0).transform.localRotation = Quaternion.Euler(fixer);
                    attack_obj_instance[2].transform.GetChild(1).transform.localRotation = Quaternion.Euler(fixer);
                    attack_obj_instance[2].transform.GetChild(2).transform.localRotation = Quaternion.Euler(fixer);
                    step_check4 = true;
                }
            }

        }
        else
        {
            // While paused the enemy is held still.
            velocity = new Vector3(0, 0, 0);
        }



    }
}
