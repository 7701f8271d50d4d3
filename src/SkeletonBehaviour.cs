/*
 * Drives a skeleton enemy built on CommonEnemy that can start dormant. While intro is set, an
 * alert plays a two-stage wake-up, and invincible is only cleared once step passes 200. Afterwards
 * the skeleton follows the player. In attack range it runs one of three randomly chosen combos
 * timed by step2: a double melee with a short forward drift, a single melee, or a ground pound
 * that leaves a free-standing damage object. Being hurt clears the combo. EnemyDeath runs a
 * one-time death sequence, after which FixedUpdate pins the body and counts step3. The miniboss
 * flag adds an item reward and a music fade.
 */
using UnityEngine;
using Fungus;

public class SkeletonBehaviour : CommonEnemy
{
    [Header("SkeletonBehaviour Stuff")]
    public bool intro = true;
    /// <summary>
    /// Combo selector, 1 to 3 after RNG; starts at -1 and is set to 1 when the wake-up ends.
    /// </summary>
    public int rdm = -1;

    public GameObject WeaponInstance;

    Animator anim;
    /// <summary>
    /// Holds only the most recently spawned attack object; hurt handling and death destroy that
    /// one.
    /// </summary>
    GameObject attack_obj_instance;
    public GameObject[] attack_obj_prefab;
    public ParticleSystem introFx;
    public ParticleSystem deathFx;
    public ParticleSystem stoneFx;
    public ParticleSystem stoneFx2;
    public ParticleSystem stoneFx3;

    Vector3 init_forward;
    public bool miniboss;

    bool step_check1;
    bool step_check2;
    bool step_check3;
    bool step_check4;
    /// <summary>
    /// Combo timeline, advanced by 60 times the elapsed seconds; ResetChecks zeroes it.
    /// </summary>
    public float step2;

    /// <summary>
    /// Only grows after death and releases SpecificDeathEvent once it passes 180.
    /// </summary>
    public float step3;

    public Sprite NotificationIcon;

    MusicController MJ;

    protected override void Awake()
    {
        base.Awake();
        // Fetched once here so EnemyDeath can fade the music for a miniboss.
        MJ = MainScr.MusicControllerObj.GetComponent<MusicController>();
        anim = GetComponent<Animator>();
        init_forward = transform.forward;
        anim.SetInteger("animID", 1);

        // intro only picks the starting pose; the wake-up itself runs in FixedUpdate once alert is
        // set.
        if (intro)
        {
            anim.Play("Intro0", -1, 0);
        }
        else
        {
            anim.Play("Idle (1)", -1, 0);
        }
    }

    private void AnimationEnd()
    {
        if (anim.GetInteger("animID") == 4)
        {
            anim.Play("Idle (1)", -1, 0);
            anim.SetInteger("animID", 1);
        }
        else if (anim.GetInteger("animID") == 6 || anim.GetInteger("animID") == 7)
        {
            // Both the ground pound (6) and the second melee (7) return to idle here, but the
            // combo itself ends on step2 thresholds in FixedUpdate.
            anim.Play("Idle (1)", -1, 0);
            anim.SetInteger("animID", 1);
        }
    }

    protected override void SetHurtAnimation()
    {
        anim.SetInteger("animID", 4);
        anim.Play("Hurt (4)", -1, 0);
    }

    void SpawnStoneFx()
    {
        stoneFx.Play();
        stoneFx2.Play();
        stoneFx3.Play();
    }

    void SetStandardFace()
    {
        hurt = false;
    }

    void SetHurtFace()
    {
        // Clears the combo state, including step2 and attacking, through ResetChecks.
        ResetChecks();
    }

    void SetAttackFace()
    {

    }

    protected override void WalkTowardsPlayer()
    {

        if (anim.GetInteger("animID") != 3)
        {
            anim.Play("Run (3)", -1, 0);
            anim.SetInteger("animID", 3);
        }

        float WalkSpeed = 7f;
        velocity = new Vector3(facingDirection.x * WalkSpeed, velocity.y, 0);
    }

    void RNG()
    {
        // The integer Random.Range excludes its maximum, so rdm becomes 1, 2 or 3, one value per
        // combo.
        rdm = Random.Range(1, 4);
    }

    void ResetChecks()
    {
        // Unlike the flag-only resets in the other enemies, this also zeroes the timeline and
        // clears step2up and attacking, so calling it ends the current combo.
        step2 = 0;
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

    protected override void EnemyDeath()
    {
        // Setting dead at the end makes this body run once, even though hp stays at or below zero
        // afterwards.
        if (hp <= 0 && !dead)
        {
            Platformer3D.AddXP(xp);
            invincible = true;

            if (miniboss)
            {
                // Miniboss reward: adds the item to the inventory, refreshes the item HUD and
                // shows the notification; currentBGM of -1 with fadeOut set fades the music out.
                Inventory inv = GameData.inventory;
                ItemDB db = GameData.itemDatabase;
                inv.Add(db.GetItem("cellarkey3f"), false);

                MainScr.ItemHudObj.GetComponent<ItemHUD>().Refresh(0);
                ItemNotifications.SetNotification(MainScr.GetString("itemget_29"), NotificationIcon);
                MJ.currentBGM = -1;
                MJ.fadeOut = true;
            }

            if (WarningFxInstance != null)
            {
                Destroy(WarningFxInstance.gameObject);
            }
            if (attack_obj_instance != null)
            {
                Destroy(attack_obj_instance.gameObject);
            }
            if (HealthBarInstance != null)
            {
                Destroy(HealthBarInstance.gameObject);
            }

            // The death sound plays on a separately spawned object placed at the enemy's position.
            soundInstance = Instantiate(soundPrefab);
            soundInstance.transform.position = transform.position;
            MainScr.audioHandler.PlayOneShot(soundInstance.GetComponent<AudioSource>(), death_sfx, AudioHandler.AudioType.SFX);

            // The hurt clip serves as the death pose and is only started if animID is not already
            // 4.
            if (anim.GetInteger("animID") != 4)
            {
                anim.SetInteger("animID", 4);
                anim.Play("Hurt (4)", -1, 0);
            }

            velocity = Vector3.zero;
            extraVelocity = Vector3.zero;

            deathFx.gameObject.SetActive(true);
            // Unparenting the death effect lets it stay put in the world, independent of this
            // body's transform.
            deathFx.transform.parent = null;



            // This local gc is the GhostingCreate component, switched on with a very large reset
            // timer.
            GhostingCreate gc = GetComponent<GhostingCreate>();
            gc.active = true;
            gc.resetTimer = 100000000;

            shake_time = 9999;
            CameraScript.shakeScreen(110, 20, 0, 30);
            dead = true;
        }
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        // None of the combat logic runs once dead; the dead block further down takes over.
        if (!MainScr.isGlobalPaused() && !dead)
        {
            if (hurt)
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

            //wake up anim
            if (intro && alert)
            {
                // First wake-up stage at step above 5: plays the intro particles and Intro1, and
                // sets CanIgnoreStun until the wake-up finishes.
                if (step > 5f && !step_check1)
                {
                    CanIgnoreStun = true;
                    introFx.Play();
                    anim.Play("Intro1", -1, 0);
                    step_check1 = true;
                }
                // The wake-up ends at step above 200: the collision damage box is enabled,
                // invincible is cleared, and step is set to -90, below the step > 0 attack gate.
                if (step > 200)
                {
                    collisionDmg.transform.gameObject.GetComponent<BoxCollider>().enabled = true;
                    invincible = false;
                    CanIgnoreStun = false;
                    intro = false;
                    step = -90;
                    rdm = 1;
                    ResetChecks();
                }
            }


            if (!intro)
            {

                FollowPlayer(1);

                // A new attack cannot begin while hurt; once begun, the combo continues out of
                // range until one of its end thresholds resets it.
                if (attack_range && step > 0 && !hurt)
                {
                    step2up = true;
                }

                if (step2up && !hurt)
                {
                    step2 += 60 * Time.deltaTime;
                    // The combo starts at step2 above 5 with the warning, a stop and attacking
                    // set. RNG rerolls rdm here, so the value left by the wake-up or the previous
                    // combo is replaced before any combo threshold (11 or more) is reached.
                    if (step2 > 5f && !step_check3)
                    {
                        WarningFxInstance = Instantiate(WarningFxPrefab);
                        WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
                        anim.Play("Idle (1)", -1, 0);
                        anim.SetInteger("animID", 1);
                        velocity = new Vector3(0, 0, 0);
                        attacking = true;
                        RNG();
                        step_check3 = true;
                    }
                    // Facing only updates in this window, so it is settled before the first hit at
                    // 11.
                    if (step2 > 5f && step2 < 10f)
                    {
                        FacePlayer();
                    }
                    //combo 1
                    if (rdm == 1)
                    {
                        // Combo 1 timeline: first melee at 11, second melee at 86, a slow forward
                        // drift from 86 to 126, and the end at 186. It ends with step -90, the
                        // longest wait of the three combos.
                        if (step2 > 11 && !step_check2)
                        {
                            anim.Play("Melee (5)", -1, 0);
                            anim.SetInteger("animID", 5);
                            attack_obj_instance = Instantiate(attack_obj_prefab[0]);
                            attack_obj_instance.transform.position = transform.position;
                            attack_obj_instance.transform.SetParent(transform, true);
                            attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
                            attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();

                            EnemyDamage EnmDmg = attack_obj_instance.GetComponent<EnemyDamage>();
                            EnmDmg.enemy = GetComponent<CommonEnemy>();
                            EnmDmg.AttackDmg = EnmDmg.AttackDmg * attack_multiplier;

                            float side = facingDirection.x;
                            Vector3 rot = attack_obj_instance.transform.GetChild(0).transform.localRotation.eulerAngles;
                            rot.x = rot.x * Mathf.Sign(rot.x) * side;
                            attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler(rot);
                            step_check2 = true;
                        }
                        if (step2 > 86 && !step_check4)
                        {
                            // Facing is refreshed so the second swing can turn toward a player who
                            // moved past during the first.
                            FacePlayer();
                            anim.Play("Melee2 (7)", -1, 0);
                            anim.SetInteger("animID", 7);
                            attack_obj_instance = Instantiate(attack_obj_prefab[1]);
                            attack_obj_instance.transform.position = transform.position;
                            attack_obj_instance.transform.SetParent(transform, true);
                            attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
                            attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();

                            EnemyDamage EnmDmg = attack_obj_instance.GetComponent<EnemyDamage>();
                            EnmDmg.enemy = GetComponent<CommonEnemy>();
                            EnmDmg.AttackDmg = EnmDmg.AttackDmg * attack_multiplier;

                            float side = facingDirection.x;
                            Vector3 rot = attack_obj_instance.transform.GetChild(0).transform.localRotation.eulerAngles;
                            rot.x = rot.x * Mathf.Sign(rot.x) * side;
                            attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler(rot);
                            step_check4 = true;
                        }
                        if (step2 > 86 && step2 < 126)
                        {
                            // Speed 1 along the facing, with y velocity kept, gives a small lunge
                            // during the second swing.
                            velocity = new Vector3(facingDirection.x * 1, velocity.y, 0);
                        }
                        if (step2 > 186)
                        {
                            step = -90;
                            RNG();
                            ResetChecks();
                        }

                    }

                    //Combo 2
                    else if (rdm == 2)
                    {
                        // Combo 2 is the first melee alone; it ends at 110 with step -5, a much
                        // shorter wait than combo 1.
                        if (step2 > 11 && !step_check2)
                        {
                            anim.Play("Melee (5)", -1, 0);
                            anim.SetInteger("animID", 5);
                            attack_obj_instance = Instantiate(attack_obj_prefab[0]);
                            attack_obj_instance.transform.position = transform.position;
                            attack_obj_instance.transform.SetParent(transform, true);
                            attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
                            attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();

                            EnemyDamage EnmDmg = attack_obj_instance.GetComponent<EnemyDamage>();
                            EnmDmg.enemy = GetComponent<CommonEnemy>();
                            EnmDmg.AttackDmg = EnmDmg.AttackDmg * attack_multiplier;

                            float side = facingDirection.x;
                            Vector3 rot = attack_obj_instance.transform.GetChild(0).transform.localRotation.eulerAngles;
                            rot.x = rot.x * Mathf.Sign(rot.x) * side;
                            attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler(rot);
                            step_check2 = true;
                        }
                        if (step2 > 110)
                        {
                            step = -5;
                            RNG();
                            ResetChecks();
                        }
                    }

                    //ground pound time!!
                    else if (rdm == 3)
                    {
                        // Ground pound at step2 above 20: shakes the camera and places prefab slot
                        // 2 one unit ahead on the facing side, so an enemy at x 4 facing -1 places
                        // it at x 3.
                        if (step2 > 20 && !step_check2)
                        {
                            anim.Play("GroundPound (6)", -1, 0);
                            anim.SetInteger("animID", 6);
                            CameraScript.shakeScreen(45, 30, 0, 30);
                            attack_obj_instance = Instantiate(attack_obj_prefab[2]);
                            attack_obj_instance.transform.position = new Vector3(transform.position.x + 1f * facingDirection.x, transform.position.y, transform.position.z);
                            attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
                            // Left without a parent, so the hit stays where it landed instead of
                            // moving with the skeleton.
                            attack_obj_instance.transform.parent = null;
                            attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();

                            EnemyDamage EnmDmg = attack_obj_instance.GetComponent<EnemyDamage>();
                            EnmDmg.enemy = GetComponent<CommonEnemy>();
                            EnmDmg.AttackDmg = EnmDmg.AttackDmg * attack_multiplier;
                            step_check2 = true;

                        }
                        // The ground pound ends at 200, with the same short step -5 wait as combo
                        // 2.
                        if (step2 > 200)
                        {
                            step = -5;
                            RNG();
                            ResetChecks();
                        }
                    }
                }

            }


        }

        // After death the body is pinned: gravity and velocity are zeroed every step while step3
        // counts up, reaching 180 after about three seconds.
        if (dead)
        {
            step3 += 60 * Time.deltaTime;
            gravity = 0;
            velocity = new Vector3(0, 0, 0);
        }

        // step3 only grows while dead, so SpecificDeathEvent is only cleared once that death timer
        // passes 180.
        if (step3 > 180) {
            SpecificDeathEvent = false;
        }
    }
}
