/*
 * Runs a boss fight as a timed state machine. Each FixedUpdate runs base physics and handles
 * one-off events: the player's death, the phase 2 switch and being hurt. It then dispatches on
 * pattern to one DevoirPatternNN method and checks jump and dash landings. Patterns compare the
 * inherited step counter with thresholds and set step_checks flags so most timed actions fire
 * once. When a pattern ends it resets step, clears the flags and picks the next pattern, mostly
 * through DevoirRNG. Hitboxes come from attack_obj_prefab and are scaled while attackBuff holds.
 * EnemyDeath hands over to pattern 7, which plays the death sequence on dead_step.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Builds on CommonEnemy, whose step, dead_step, velocity, hp, stun and gravity members are read
/// and written by the patterns below.
/// </summary>
public class DevoirDLCBehaviour : CommonEnemy {

    [Header("Devoir Behaviour")]
    public bool Illusion = false;
    /// <summary>
    /// Index of the pattern FixedUpdate runs on each call. It starts at 2 (idle) unless set
    /// otherwise, and 0 runs the intro.
    /// </summary>
    public int pattern = 2;
    /// <summary>
    /// Set once hp drops under 70 percent of max_hp before phase 2. While it is set, each spawned
    /// hitbox except the magic strikes has its AttackDmg multiplied by buffMultipler.
    /// </summary>
    public bool attackBuff = false;
    /// <summary>
    /// Becomes true once, in FixedUpdate, when hp falls below 30 percent. From then on DevoirRNG
    /// draws only patterns 12, 13 and 14 and switches the buff off.
    /// </summary>
    public bool phase2Threshold = false;
    /// <summary>
    /// Damage factor for buffed hitboxes: a hitbox with 13 damage becomes RoundToInt(15.6) = 16.
    /// </summary>
    float buffMultipler = 1.2f;
    /// <summary>
    /// Makes the first exit from idle a jump (pattern 1). Every later exit from idle rolls through
    /// DevoirRNG instead.
    /// </summary>
    bool jumpedAtLeastOnce = false;

    /// <summary>
    /// Secondary timer that pattern 9 uses to pace its repeating sound. ResetChecks sets it back to
    /// 0.
    /// </summary>
    float step2 = 0;
    /// <summary>
    /// Set by the intro. It gates the player-death dialogue so that dialogue cannot fire before the
    /// fight begins.
    /// </summary>
    public bool fightStarted=false;
    /// <summary>
    /// Grows by 60 * Time.deltaTime on each FixedUpdate while the boss is more than 6 units from
    /// its starting spot on the ground plane.
    /// </summary>
    public float cornerStep = 0;
    /// <summary>
    /// Runs base.Awake first, then caches the player controller and main object, starts the intro
    /// clip and records the starting pose and gravity values. step_checks must be allocated before
    /// ResetChecks runs, because ResetChecks loops over its length.
    /// </summary>
    protected override void Awake() {
        base.Awake();
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
        main = MainScr.MainObj;

        anim = GetComponent<Animator>();
        anim.Play("Intro1", -1, 0f);
        init_forward = transform.forward;
        initPos = transform.position;

        // These baseline gravities are what hurt recovery, the jump dive and SetHurtFace restore
        // after a pattern has changed gravity.
        initAirGravity = airGravity;
        initGroundGravity = groundGravity;
        step_checks = new bool[32];
        ResetChecks();
    }
    public GameObject FaceInstance;
    /// <summary>
    /// Afterimage effect. Patterns 1 and 15 switch it on with a resetTimer, and SetHurtFace
    /// switches it off.
    /// </summary>
    public AfterImage gc;
    private

    GameObject deathFXinstance;
    public GameObject deathFXprefab;

    GameObject deathFXinstance2;
    public GameObject deathFXprefab2;


    GameObject FXinstance;
    public GameObject FXprefab;

    GameObject FXinstance2;
    public GameObject FXprefab2;

    GameObject FXinstance3;
    public GameObject FXprefab3;


    GameObject FXinstance4;
    public GameObject FXprefab4;
    public GameObject FXinstance5;
    /// <summary>
    /// FXinstance6 and FXinstance7 hold particle systems that the back dash starts; only
    /// FXinstance6 is stopped when the dash ends.
    /// </summary>
    public GameObject FXinstance6;
    public GameObject FXinstance7;

    public GameObject MiddlePivot;
    /// <summary>
    /// Arena doors: shown by the intro and hidden in the death sequence. Null entries are skipped
    /// both times.
    /// </summary>
    public GameObject[] Doors;
    public GameObject WarpPosInstance;
    public GameObject[] PatternWarpPositions;
    /// <summary>
    /// Horn models swapped at the phase 2 transition: BrokenHorn and BrokenHornHead are shown and
    /// FullHornHead is hidden.
    /// </summary>
    public GameObject BrokenHorn;
    public GameObject FullHornHead;
    public GameObject BrokenHornHead;
    public GameObject battleWpnBone;
    public GameObject WeaponInstance;
    /// <summary>
    /// Pattern 9 spawns its second effect at this object's position.
    /// </summary>
    public GameObject offHand;
    public GameObject lockOnInstance;
    public GameObject DemoEndCut;

    
    /// <summary>
    /// Clips are indexed by the patterns: 0 for the back dash, 1 for the jump launch, 2 for the
    /// repeating sound of pattern 9 and 4 for its final strike.
    /// </summary>
    public AudioClip[] devoirSFX;
    /// <summary>
    /// Holds only the most recently spawned hitbox. EnemyDeath and hurt recovery destroy that one;
    /// earlier hitboxes are not touched by them.
    /// </summary>
    public GameObject attack_obj_instance;
    /// <summary>
    /// Indices used: 0 first slash, 1 magic strike, 2 jump landing, 3 second slash, 4 reticule
    /// slam, 5 magic floor, 6 thrust.
    /// </summary>
    public GameObject[] attack_obj_prefab;

    public ParticleSystem attackBuffPS;
    public ParticleSystem JumpFX;
    public Sprite NotificationIcon;
    public GameObject BossDropPrefab;
    GameObject BossDropInstance;

    public Animator anim;
    /// <summary>
    /// One-shot flags, 32 of them, cleared between patterns. Each pattern uses its own indices so
    /// that an action guarded by step &gt; N runs only on the first call past N.
    /// </summary>
    bool[] step_checks;
    private Vector3 initPos;
    private Vector3 init_forward;
    private Vector3 dist;
    private Vector3 PlayerPos;
    /// <summary>
    /// Gravity saved before the jump and the back dash lower it. It is put back when those moves
    /// land or end.
    /// </summary>
    private float tempGroundGravity;
    private float tempAirGravity;
    private float initAirGravity;
    private float initGroundGravity;
    /// <summary>
    /// Set to 1 or -1 at random when the back dash ends.
    /// </summary>
    int sideDashDir;
    public float sideDashSpd=1;
    public float sideDashTurnSpd=1;
    /// <summary>
    /// Set once when the player's hp reaches zero during the fight. Afterwards DevoirRNG always
    /// picks idle, or walk in phase 2.
    /// </summary>
    private bool playerDeathDialogue=false;


    private void AnimationEnd() {

    }
    private Platformer3D p3d;
    private GameObject main;

    /// <summary>
    /// Plays the hurt clip and records animID 3. Branches that compare animID then restart their
    /// own clips afterwards instead of assuming theirs is still playing.
    /// </summary>
    protected override void SetHurtAnimation() {
        anim.Play("Hurt (3)", -1, 0f);
        anim.SetInteger("animID", 3);
    }
    /// <summary>
    /// Undoes what a pattern may have changed before showing the hurt face. It turns off the
    /// afterimage, shows the model, restores default gravity and clears the step flags. EnemyDeath
    /// calls it when the boss dies.
    /// </summary>
    void SetHurtFace() {
        gc.active = false;
        ModelObj.transform.gameObject.SetActive(true);
        airGravity = initAirGravity;
        groundGravity = initGroundGravity;
        ResetChecks();
        int FaceID_HurtState = FaceInstance.GetComponent<FaceAnimation>().HurtFace;
        FaceInstance.GetComponent<FaceAnimation>().SetFace(FaceID_HurtState);

    }
    /// <summary>
    /// Shows the standard face and clears hurt, which ends the per-call hurt recovery in
    /// FixedUpdate.
    /// </summary>
    private void SetStandardFace() {
        int FaceID_StandardState = FaceInstance.GetComponent<FaceAnimation>().StandardFace;
        FaceInstance.GetComponent<FaceAnimation>().SetFace(FaceID_StandardState);
        hurt = false;
    }

    /// <summary>
    /// Clears every one-shot flag and step2, so the next pattern starts with all its timed actions
    /// pending.
    /// </summary>
    void ResetChecks() {
        for(int i = 0; i < step_checks.Length; i++) {
            step_checks[i] = false;
        }
        step2 = 0;
    }
    /// <summary>
    /// Stores the boss-minus-player offset with y zeroed, so dist.sqrMagnitude is the squared
    /// distance on the ground plane only.
    /// </summary>
    private void CheckDistanceToPlayer() {
        dist = transform.position - MainScr.PlayerObj.transform.position;
        dist.y = 0;
    }
    /// <summary>
    /// Picks the next pattern and updates the attack buff. Before phase 2 the buff switches on once
    /// hp &lt; max_hp * 70 / 100, so with max_hp 100 it starts at hp 69. Beyond 7 units from the
    /// player it rolls 1 to 6; within 7 units it rolls 1 to 12. Phase 2 rolls 1 to 6 on its own
    /// table. A roll that repeats the previous pattern calls the method again. Once the player has
    /// died, the pattern is fixed instead.
    /// </summary>
    private void DevoirRNG() {
        if(!phase2Threshold) {
            if(hp < (max_hp * 70) / 100 && !attackBuff) {
                attackBuffPS.Play();
                attackBuff = true;
            }
        }
        else {
            // Phase 2 stops the buff particles and clears the buff on every roll.
            attackBuffPS.Stop();
            attackBuff = false;
        }

        // Clears the 500 gravity multiplier left by the jump dive.
        gravityMultiplier = 1;
        CheckDistanceToPlayer();
        if(!playerDeathDialogue) {
            int lastPattern = pattern;
            if(!phase2Threshold) {
                // Far table, where Random.Range(1, 7) gives 1 to 6. Magic strikes (6) come on
                // rolls 3 to 5, so half the time; jump, idle and walk-thrust get one roll in six
                // each.
                if(dist.sqrMagnitude > 7 * 7) {
                    int RNG = UnityEngine.Random.Range(1, 7);
                    if(RNG == 1)
                        pattern = 1;
                    else if(RNG == 2)
                        pattern = 2;
                    else if(RNG == 3)
                        pattern = 6;
                    else if(RNG == 4)
                        pattern = 6;
                    else if(RNG == 5)
                        pattern = 6;
                    else if(RNG == 6)
                        pattern = 3;
                } //going back
                else if(dist.sqrMagnitude <= 7 * 7) {
                    // Near table, 1 to 12. Magic strikes and the two-hit slash get three rolls
                    // each and the reticule slam two. Single slash, back dash, magic floor and the
                    // long combo (15) get one roll each.
                    int RNG = UnityEngine.Random.Range(1, 13);
                    if(RNG == 1)
                        pattern = 6;
                    else if(RNG == 2)
                        pattern = 12;
                    else if(RNG == 3)
                        pattern = 4;
                    else if(RNG == 4)
                        pattern = 5;
                    else if(RNG == 5)
                        pattern = 5;
                    else if(RNG == 6)
                        pattern = 10;
                    else if(RNG == 7)
                        pattern = 10;
                    else if(RNG == 8)
                        pattern = 9;
                    else if(RNG == 9)
                        pattern = 5;
                    else if(RNG == 10)
                        pattern = 6;
                    else if(RNG == 11)
                        pattern = 6;
                    else if(RNG == 12)
                        pattern = 15;
                } //going forward
            }
            else {
                // Phase 2 table, 1 to 6: walk (14), single slash (12) and hurt magic (13), two
                // rolls each.
                int RNG = UnityEngine.Random.Range(1, 7);
                if(RNG == 1)
                    pattern = 14;
                else if(RNG == 2)
                    pattern = 12;
                else if(RNG == 3)
                    pattern = 13;
                else if(RNG == 4)
                    pattern = 13;
                else if(RNG == 5)
                    pattern = 12;
                else if(RNG == 6)
                    pattern = 14;
            }
            // The repeated value is back in pattern, so the nested call compares against it again.
            // The recursion stops at the first draw that differs.
            if(lastPattern == pattern) {
                DevoirRNG();
            }
        }
        else {
            // After the player's death the choice is fixed, so no repeat check applies.
            if(!phase2Threshold) {
                pattern = 2;
            }
            else {
                pattern = 14;
            }
        }
    }
    /// <summary>
    /// On the first call past step 1 it locks the camera to quadrants, shows the doors, sets up the
    /// boss name and HP bar, and marks the drop and the fight as started. It then hands over to
    /// idle with step back at 0.
    /// </summary>
    private void DevoirPattern00() { //** intro

        if(step > 1) {
            MainScr.CamMotherObj.GetComponent<CameraScript2D>().lockToQuadrants = true;
            for(int i = 0; i < Doors.Length; i++) {
                if(Doors[i] != null)
                    Doors[i].transform.gameObject.SetActive(true);
            }
            if(!Illusion)
                BossNamesScr.bossname = "boss_03";
            else
                BossNamesScr.bossname = "boss_03b";
            // Hands this component to the HP bar; EnemyDeath later clears it.
            BossHPBarScr.BossEnemyComponent = this.GetComponent<DevoirDLCBehaviour>();
            BossHPBarScr.active = true;
            BossDropItem = true;
            fightStarted = true;
            step = 0;
            pattern = 2;
        }
    }
    /// <summary>
    /// Jump attack: crouch at step 5, then launch at 25 with low gravity and a y speed of 55. Until
    /// step 70 it drifts along facingDirection.x and upward on each call, then dives at a y speed
    /// of -2500 with a 500 gravity multiplier. FixedUpdate detects the landing, spawns the
    /// shockwave and moves to pattern 8.
    /// </summary>
    private void DevoirPattern01() { //** JUMP z up right
        float StunStart = 70;

        if(step > 5 && step_checks[0] == false) {
            FacePlayer();
            // Stun cannot interrupt the jump; pattern 8 clears this again.
            CanIgnoreStun = true;
            anim.Play("JumpPrepare", -1, 0f);
            anim.SetInteger("animID", 12);
            step_checks[0] = true;
        }
        if(step > 25 && step_checks[1] == false) {
            gc.active = true;
            gc.resetTimer = 60;
            // Pre-jump gravity is kept so the landing code in FixedUpdate can put it back.
            tempAirGravity = airGravity;
            tempGroundGravity = groundGravity;
            airGravity = 0.1f;
            groundGravity = 0;
            velocity.y = 55;
            JumpFX.Play();
            MainScr.audioHandler.PlayOneShot(source, devoirSFX[1], AudioHandler.AudioType.SFX);
            step_checks[1] = true;
        }//upwards
        // Runs on every call inside the window, so horizontal speed keeps building: after 10 calls
        // facing right, velocity.x has gained 18.5.
        if(step > 25 && step < StunStart) {
            velocity.x += 1.85f * facingDirection.x;
            velocity.y += 0.35f;
        }
        if(step > StunStart && step_checks[2] == false) {
            anim.Play("JumpAttack", -1, 0f);
            attacking = true;
            gravityMultiplier = 500;
            // Default gravity comes back for the dive; the landing code then restores the saved
            // temp values as well.
            airGravity = initAirGravity;
            groundGravity = initGroundGravity;
            velocity.y = -2500; //downwards
            step_checks[2] = true;
        }
    }
    /// <summary>
    /// Recovery after the jump landing: stun can interrupt again and the sword-pull clip plays at
    /// step 20. At step 80 the next pattern is rolled with step set to -30, so that pattern's first
    /// thresholds are reached later.
    /// </summary>
    private void DevoirPattern08() { //** FAINT
        if(step > 20 && step_checks[1] == false) {
            CanIgnoreStun = false;
            gravityMultiplier = 1;
            anim.Play("SwordPull", -1, 0f);
            step_checks[1] = true;
        }
        if(step > 80) {
            anim.SetInteger("animID", 1);
            step = -30;
            DevoirRNG();
            ResetChecks();
        }
    }
    /// <summary>
    /// Faces the player on every call after step 5 and starts the idle clip only if animID differs,
    /// so the clip is not restarted each call. At step 120 it stops horizontal motion and leaves;
    /// the first time, it always leaves for the jump.
    /// </summary>
    private void DevoirPattern02() { //** idle
        if(step > 5) {
            FacePlayer();
            if(anim.GetInteger("animID") != 1) {
                anim.Play("Idle (1)", -1, 0f);
                anim.SetInteger("animID", 1);
            }
        }
        if(step > 120 && step_checks[0] == false) {
            velocity.x = 0;
            step = 0;
            if(!jumpedAtLeastOnce) { //if never jumped
                pattern = 1;
                jumpedAtLeastOnce = true;
            }
            else {
                DevoirRNG();
            }
            // ResetChecks clears this flag at once. Leaving the branch relies on step going back
            // to 0, which also covers the case where the player-death rule keeps pattern at 2.
            step_checks[0] = true;
            ResetChecks();
        }
    }
    /// <summary>
    /// Between steps 5 and 60 the boss runs toward the player, adding 1.5 * facingDirection.x to
    /// velocity.x on each call. Past 60 it stops, plays the thrust and spawns hitbox 6 parented to
    /// itself. Past 175 it goes idle and rolls the next pattern.
    /// </summary>
    private void DevoirPattern03() { //** WALK & THRUST
        if(step > 5 && step < 60) {
            FacePlayer();
            if(anim.GetInteger("animID") != 2) {
                anim.Play("Run (2)", -1, 0f);
                anim.SetInteger("animID", 2);
            }
            velocity.x += 1.5f * facingDirection.x;
        }
        if(step > 60 && step_checks[0] == false) {
            velocity.x = 0;
            if(anim.GetInteger("animID") != 19) {
                anim.Play("Thrust (19)", -1, 0f);
                anim.SetInteger("animID", 19);
            }
            attack_obj_instance = Instantiate(attack_obj_prefab[6]) as GameObject;
            attack_obj_instance.transform.position = this.transform.position;
            attack_obj_instance.transform.SetParent(this.transform, true);
            // A yaw of 90 * facingDirection.x points the hitbox along the facing: 90 for x = 1 and
            // -90 for x = -1.
            attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = this.GetComponent<CommonEnemy>();
            // GetComponent returns the same EnemyDamage that was set above, so the buff scales
            // this hitbox's damage once.
            if(attackBuff) {
                EnemyDamage e = attack_obj_instance.GetComponent<EnemyDamage>();
                e.enemy = this.GetComponent<CommonEnemy>();
                e.AttackDmg = Mathf.RoundToInt(e.AttackDmg * buffMultipler);
            }
            step_checks[0] = true;
        }
        if(step > 175) {
            if(anim.GetInteger("animID") != 1) {
                anim.Play("Idle (1)", -1, 0f);
                anim.SetInteger("animID", 1);
            }
            step = 0;
            DevoirRNG();
            ResetChecks();
        }
    }
    /// <summary>
    /// Slow walk used in phase 2: velocity.x gains only 0.05 * facingDirection.x per call. After
    /// step 500 the next pattern is rolled.
    /// </summary>
    private void DevoirPattern14() { //** WALK
        if(step > 5) {
            FacePlayer();
            if(anim.GetInteger("animID") != 15) {
                anim.Play("HurtWalk (15)", -1, 0f);
                anim.SetInteger("animID", 15);
            }
            velocity.x += (0.05f) * facingDirection.x;
        }
        if(step > 500 && step_checks[0] == false) {
            velocity.x = 0;
            step = 0;
            DevoirRNG();
            step_checks[0] = true;
            ResetChecks();
        }
    }

    /// <summary>
    /// At step 5 it saves gravity, sets air gravity to 5, hides the model, starts particles and
    /// launches backward at -50 * facingDirection.x with a y speed of 4. The model reappears at 30,
    /// and at 35 gravity returns and horizontal motion stops. At 40 the trail particles stop,
    /// sideDashDir is drawn and the next pattern is rolled.
    /// </summary>
    private void DevoirPattern04() { // ** BACK JUMP & SIDE DASH
        if(step > 5 && step_checks[0] == false) {
            tempAirGravity = airGravity;
            tempGroundGravity = groundGravity;
            FacePlayer();
            airGravity = 5;
            groundGravity = 0;
            MainScr.audioHandler.PlayOneShot(source, devoirSFX[0], AudioHandler.AudioType.SFX);
            // The model stays hidden until step 30 while the particles cover the dash.
            ModelObj.transform.gameObject.SetActive(false);
            FXinstance6.GetComponent<ParticleSystem>().Play();
            FXinstance7.GetComponent<ParticleSystem>().Play();
            velocity = new Vector3(-50f * facingDirection.x, 4, 0);
            anim.Play("Backdash (7)", -1, 0f);
            anim.SetInteger("animID", 7);
            step_checks[0] = true;
        }
        if(step > 30 && step_checks[4] == false) {
            ModelObj.transform.gameObject.SetActive(true);
            step_checks[4] = true;
        }
        if(step > 35 && step_checks[1] == false) {
           
            airGravity = tempAirGravity;
            groundGravity = tempGroundGravity;
            velocity.x = 0;
            step_checks[1] = true;
        }
        if(step > 40 && step_checks[2] == false) {
            FXinstance6.GetComponent<ParticleSystem>().Stop();
            // Random.Range(1, 3) yields 1 or 2, so each direction has even odds.
            int RNG = UnityEngine.Random.Range(1, 3);
            if(RNG == 1)
                sideDashDir = 1;
            else
                sideDashDir = -1;

            int RNG2 = UnityEngine.Random.Range(1, 5);
            step = 0;
            DevoirRNG();
            step_checks[2] = true;
            ResetChecks();
        }

        if(step > 80 && step_checks[3] == false) {
            anim.SetInteger("animID", 1);
            step = 0;
            DevoirRNG();
            step_checks[3] = true;
            ResetChecks();
        }
    }
    /// <summary>
    /// Warning effect at step 5, then the first slash with hitbox 0 at 20. One more FacePlayer call
    /// happens in the window just past 63, and the second slash with hitbox 3 comes at 65. Past 105
    /// the pattern ends with step at -20.
    /// </summary>
    private void DevoirPattern05() { // ** SLASH 1 & 2

        //step_checks[0] = warning
        //step_checks[1] = 2nd part attack obj
        //step_checks[2] = 1st part attack obj
        float IdleStart = 20;
        float LockRotation = 45;
        if(step > 5 && step_checks[0] == false) {
            FacePlayer();  
            attacking = true;
            // The warning effect is placed 1 unit above the boss. EnemyDeath and hurt recovery
            // destroy it if it still exists.
            WarningFxInstance = Instantiate(WarningFxPrefab) as GameObject;
            WarningFxInstance.transform.position = new Vector3(this.transform.position.x,
                this.transform.position.y + 1f, this.transform.position.z);
            step_checks[0] = true;
        }
        if(step > IdleStart && step_checks[2] == false) {
            FacePlayer();
            velocity = new Vector3(0, 0, 0);
            if(anim.GetInteger("animID") != 5) {
                anim.Play("Slash1 (5)", -1, 0f);
                anim.SetInteger("animID", 5);
            }
            attack_obj_instance = Instantiate(attack_obj_prefab[0]) as GameObject;
            attack_obj_instance.transform.position = this.transform.position;
            attack_obj_instance.transform.SetParent(this.transform, true);
            attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90*facingDirection.x, 0);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = this.GetComponent<CommonEnemy>();

            // Mirrors the child's x tilt by facing. eulerAngles gives 0 to 360, so x * Sign(x)
            // keeps the magnitude and multiplying by c sets the side: a 30 degree tilt becomes -30
            // when facing x is -1.
            float c = facingDirection.x;
            Quaternion rot = attack_obj_instance.transform.GetChild(0).transform.localRotation;
            Vector3 aux2 = rot.eulerAngles;
            aux2.x = aux2.x*Mathf.Sign(aux2.x)*c;
            attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler(aux2.x, aux2.y, aux2.z);
            if(attackBuff) {
                EnemyDamage e = attack_obj_instance.GetComponent<EnemyDamage>();
                e.enemy = this.GetComponent<CommonEnemy>();
                e.AttackDmg = Mathf.RoundToInt(e.AttackDmg * buffMultipler);
            }
            step_checks[2] = true;
        }
        // The window between 63 and 64 re-aims once before the second slash, provided step lands
        // inside it.
        if(step > IdleStart + LockRotation -2 && step < IdleStart + LockRotation -1) {
            FacePlayer();
        }
        if(step > IdleStart + LockRotation && step_checks[1] == false) {
            if(anim.GetInteger("animID") != 6) {
                anim.Play("Slash2 (6)", -1, 0f);
                anim.SetInteger("animID", 6);
            }

            attack_obj_instance = Instantiate(attack_obj_prefab[3]) as GameObject;
            attack_obj_instance.transform.position = this.transform.position;
            attack_obj_instance.transform.SetParent(this.transform, true);
            attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = this.GetComponent<CommonEnemy>();

            float c = facingDirection.x;
            Quaternion rot = attack_obj_instance.transform.GetChild(0).transform.localRotation;
            Vector3 aux2 = rot.eulerAngles;
            aux2.x = aux2.x * Mathf.Sign(aux2.x) * c;
            attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler(aux2.x, aux2.y, aux2.z);
            if(attackBuff) {
                EnemyDamage e = attack_obj_instance.GetComponent<EnemyDamage>();
                e.enemy = this.GetComponent<CommonEnemy>();
                e.AttackDmg = Mathf.RoundToInt(e.AttackDmg * buffMultipler);
            }
            step_checks[1] = true;
        }
        if(step > IdleStart + LockRotation + 40) {
            attacking = false;
            anim.SetInteger("animID", 1);
            step = -20;
            DevoirRNG();
            ResetChecks();
        }
    }
    /// <summary>
    /// Four-hit combo: warning at 5, slash 1 at 20 with a 200-step afterimage, slash 2 at 65,
    /// thrust at 110 and slash 1 again at 200, each re-facing the player. It ends past 20 + 45 +
    /// 110 + 200 = 375 with step 0.
    /// </summary>
    private void DevoirPattern15() {
        float IdleStart = 20;
        float LockRotation = 45;
        float Thrust = 110;
        float Slash3 = 200;

        if (step > 5 && step_checks[0] == false) {
            FacePlayer();
            attacking = true;
            WarningFxInstance = Instantiate(WarningFxPrefab) as GameObject;
            WarningFxInstance.transform.position = new Vector3(this.transform.position.x,
                this.transform.position.y + 1f, this.transform.position.z);
            step_checks[0] = true;
        }
        if (step > IdleStart && step_checks[1] == false) {
            FacePlayer();
            gc.active = true;
            gc.resetTimer = 200;
            velocity = new Vector3(0, 0, 0);
            if (anim.GetInteger("animID") != 5) {
                anim.Play("Slash1 (5)", -1, 0f);
                anim.SetInteger("animID", 5);
            }
            attack_obj_instance = Instantiate(attack_obj_prefab[0]) as GameObject;
            attack_obj_instance.transform.position = this.transform.position;
            attack_obj_instance.transform.SetParent(this.transform, true);
            attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = this.GetComponent<CommonEnemy>();

            float c = facingDirection.x;
            Quaternion rot = attack_obj_instance.transform.GetChild(0).transform.localRotation;
            Vector3 aux2 = rot.eulerAngles;
            aux2.x = aux2.x * Mathf.Sign(aux2.x) * c;
            attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler(aux2.x, aux2.y, aux2.z);
            if (attackBuff) {
                EnemyDamage e = attack_obj_instance.GetComponent<EnemyDamage>();
                e.enemy = this.GetComponent<CommonEnemy>();
                e.AttackDmg = Mathf.RoundToInt(e.AttackDmg * buffMultipler);
            }
            step_checks[1] = true;
        }
        if (step > IdleStart + LockRotation && step_checks[2] == false) {
            FacePlayer();
            if (anim.GetInteger("animID") != 6) {
                anim.Play("Slash2 (6)", -1, 0f);
                anim.SetInteger("animID", 6);
            }

            attack_obj_instance = Instantiate(attack_obj_prefab[3]) as GameObject;
            attack_obj_instance.transform.position = this.transform.position;
            attack_obj_instance.transform.SetParent(this.transform, true);
            attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = this.GetComponent<CommonEnemy>();

            float c = facingDirection.x;
            Quaternion rot = attack_obj_instance.transform.GetChild(0).transform.localRotation;
            Vector3 aux2 = rot.eulerAngles;
            aux2.x = aux2.x * Mathf.Sign(aux2.x) * c;
            attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler(aux2.x, aux2.y, aux2.z);
            if (attackBuff) {
                EnemyDamage e = attack_obj_instance.GetComponent<EnemyDamage>();
                e.enemy = this.GetComponent<CommonEnemy>();
                e.AttackDmg = Mathf.RoundToInt(e.AttackDmg * buffMultipler);
            }
            step_checks[2] = true;
        }
        // Thrust and Slash3 are absolute thresholds, not offsets from the second slash.
        if (step > Thrust && step_checks[3] == false) {
            FacePlayer();
            if (anim.GetInteger("animID") != 19) {
                anim.Play("Thrust (19)", -1, 0f);
                anim.SetInteger("animID", 19);
            }
            attack_obj_instance = Instantiate(attack_obj_prefab[6]) as GameObject;
            attack_obj_instance.transform.position = this.transform.position;
            attack_obj_instance.transform.SetParent(this.transform, true);
            attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = this.GetComponent<CommonEnemy>();

            if (attackBuff) {
                EnemyDamage e = attack_obj_instance.GetComponent<EnemyDamage>();
                e.enemy = this.GetComponent<CommonEnemy>();
                e.AttackDmg = Mathf.RoundToInt(e.AttackDmg * buffMultipler);
            }
            step_checks[3] = true;
        }
        if (step > Slash3 && step_checks[4] == false) {
            FacePlayer();
            if (anim.GetInteger("animID") != 5) {
                anim.Play("Slash1 (5)", -1, 0f);
                anim.SetInteger("animID", 5);
            }

            attack_obj_instance = Instantiate(attack_obj_prefab[0]) as GameObject;
            attack_obj_instance.transform.position = this.transform.position;
            attack_obj_instance.transform.SetParent(this.transform, true);
            attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = this.GetComponent<CommonEnemy>();

            float c = facingDirection.x;
            Quaternion rot = attack_obj_instance.transform.GetChild(0).transform.localRotation;
            Vector3 aux2 = rot.eulerAngles;
            aux2.x = aux2.x * Mathf.Sign(aux2.x) * c;
            attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler(aux2.x, aux2.y, aux2.z);
            if (attackBuff) {
                EnemyDamage e = attack_obj_instance.GetComponent<EnemyDamage>();
                e.enemy = this.GetComponent<CommonEnemy>();
                e.AttackDmg = Mathf.RoundToInt(e.AttackDmg * buffMultipler);
            }
            step_checks[4] = true;
        }
        // The end point adds all four constants, so the last hitbox has until step 375 to play
        // out.
        if (step > IdleStart + LockRotation + Thrust + Slash3) {
            attacking = false;
            anim.SetInteger("animID", 1);
            step = 0;
            DevoirRNG();
            ResetChecks();
        }
    }

    /// <summary>
    /// At step 5 it records the player's position, plays the cast and shows a warning. From step 45
    /// it drops four strikes 5 steps apart at PlayerPos.x plus 0, 1, 2 and 3 times
    /// facingDirection.x. With the player at x 10 and facing x 1, they land at 10, 11, 12 and 13,
    /// at the boss's height and the player's z. At 75 it rolls the next pattern with step -5.
    /// </summary>
    private void DevoirPattern06() { //** MAGIC STRIKES
        float SlamStart = 45;

        if(step > 5 && step_checks[0] == false) {
            FacePlayer();
            // Captured once, so the strikes land where the player stood at the cast, not where the
            // player moves to.
            PlayerPos = MainScr.PlayerObj.transform.position;
            if(anim.GetInteger("animID") != 10) {
                anim.Play("Magic1 (10)", -1, 0f);
                anim.SetInteger("animID", 10);
            }
            WarningFxInstance = Instantiate(WarningFxPrefab) as GameObject;
            WarningFxInstance.transform.position = new Vector3(this.transform.position.x,
                this.transform.position.y + 1f, this.transform.position.z);
            velocity = new Vector3(0, 0, 0);
            attacking = true;
            step_checks[0] = true;
        }
        if(step > SlamStart && step_checks[1] == false) {
            anim.SetInteger("animID", 1);
            CameraScript.shakeScreen(20f, 10, 0);
            int pos = 0;
                // Strike hitboxes are not parented to the boss and get no buff scaling. Each new
                // strike replaces attack_obj_instance.
                attack_obj_instance = Instantiate(attack_obj_prefab[1]) as GameObject;
                attack_obj_instance.transform.position = new Vector3(PlayerPos.x + (pos * facingDirection.x),
                transform.position.y, PlayerPos.z);
                attack_obj_instance.GetComponent<EnemyDamage>().enemy = this.GetComponent<CommonEnemy>();
            step_checks[1] = true;
        }
        if(step > SlamStart + 5 && step_checks[2] == false) {
            CameraScript.shakeScreen(20f, 10, 0);
            int pos = 1;
            attack_obj_instance = Instantiate(attack_obj_prefab[1]) as GameObject;
            attack_obj_instance.transform.position = new Vector3(PlayerPos.x + (pos * facingDirection.x), 
                transform.position.y,PlayerPos.z);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = this.GetComponent<CommonEnemy>();
            step_checks[2] = true;
        }
        if(step > SlamStart + 10 && step_checks[3] == false) {
            CameraScript.shakeScreen(20f, 10, 0);
            int pos = 2;
            attack_obj_instance = Instantiate(attack_obj_prefab[1]) as GameObject;
            attack_obj_instance.transform.position = new Vector3(PlayerPos.x + (pos * facingDirection.x),
                transform.position.y, PlayerPos.z);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = this.GetComponent<CommonEnemy>();
            step_checks[3] = true;
        }
        if (step > SlamStart + 15 && step_checks[4] == false) {
            // attacking is cleared with the last strike rather than at the pattern end.
            attacking = false;
            CameraScript.shakeScreen(20f, 10, 0);
            int pos = 3;
            attack_obj_instance = Instantiate(attack_obj_prefab[1]) as GameObject;
            attack_obj_instance.transform.position = new Vector3(PlayerPos.x + (pos * facingDirection.x),
                transform.position.y, PlayerPos.z);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = this.GetComponent<CommonEnemy>();
            step_checks[4] = true;
        }
        if(step > SlamStart + 30) {
            step = -5;
            DevoirRNG();
            ResetChecks();
        }
    }
    /// <summary>
    /// Warning at step 5, then a slash with hitbox 0 at 20; the pattern ends past 60 with step -5.
    /// In phase 2 it goes straight to walk instead of rolling.
    /// </summary>
    private void DevoirPattern12() { //** SLASH 1
        float IdleStart = 20;
        float LockRotation = 45;
        if(step > 5 && step_checks[0] == false) {
            FacePlayer();
            attacking = true;
            WarningFxInstance = Instantiate(WarningFxPrefab) as GameObject;
            WarningFxInstance.transform.position = new Vector3(this.transform.position.x,
                this.transform.position.y + 1f, this.transform.position.z);
            step_checks[0] = true;
        }
        if(step > IdleStart && step_checks[2] == false) {
            FacePlayer();
            velocity = new Vector3(0, 0, 0);
            if(anim.GetInteger("animID") != 5) {
                anim.Play("Slash1 (5)", -1, 0f);
                anim.SetInteger("animID", 5);
            }
            attack_obj_instance = Instantiate(attack_obj_prefab[0]) as GameObject;
            attack_obj_instance.transform.position = this.transform.position;
            attack_obj_instance.transform.SetParent(this.transform, true);
            attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = this.GetComponent<CommonEnemy>();

            float c = facingDirection.x;
            Quaternion rot = attack_obj_instance.transform.GetChild(0).transform.localRotation;
            Vector3 aux2 = rot.eulerAngles;
            aux2.x = aux2.x * Mathf.Sign(aux2.x) * c;
            attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler(aux2.x, aux2.y, aux2.z);
            if(attackBuff) {
                EnemyDamage e = attack_obj_instance.GetComponent<EnemyDamage>();
                e.enemy = this.GetComponent<CommonEnemy>();
                e.AttackDmg = Mathf.RoundToInt(e.AttackDmg * buffMultipler);
            }
            step_checks[2] = true;
        }
        if(step > IdleStart + 40) {
            attacking = false;
            anim.SetInteger("animID", 1);
            step = -5;
            if(!phase2Threshold) {
                DevoirRNG();
            }
            else {
                pattern = 14;
            }
            ResetChecks();
        }
        
    }
    /// <summary>
    /// Plays clip 16 with a warning at step 5 and switches animID to 17 at 185. At 200 it returns
    /// to walk (14) without a roll.
    /// </summary>
    private void DevoirPattern13() { //** HURT -> MAGIC
        if(step > 5 && step_checks[0] == false) {
            FacePlayer();
            PlayerPos = MainScr.PlayerObj.transform.position;
            
            if(anim.GetInteger("animID") != 16) {
                anim.Play("HurtMagic (16)", -1, 0f);
                anim.SetInteger("animID", 16);
            }
            WarningFxInstance = Instantiate(WarningFxPrefab) as GameObject;
            WarningFxInstance.transform.position = new Vector3(this.transform.position.x,
                this.transform.position.y + 1f, this.transform.position.z);
            velocity = new Vector3(0, 0, 0);
            step_checks[0] = true;
        }
        if(step > 185 && step_checks[1] == false) {
            anim.SetInteger("animID", 17);
            step_checks[1] = true;
        }
        if(step > 200) {
            step = 0;
            pattern = 14;
            ResetChecks();
        }
    }
    /// <summary>
    /// At step 5 a 1-in-3 roll cancels the pattern; otherwise it casts, spawns an effect at the
    /// boss and widens the audio source range to 110. Until step 180 the screen shakes and a sound
    /// repeats on step2. An effect appears at the off hand at 180, and at 240 hitbox 5 strikes with
    /// a heavy shake. At 320 the range returns to 20 and the back dash follows.
    /// </summary>
    private void DevoirPattern09() {//** MAGIC FLOOR
        // step_checks[2] = BACKFlare
        // step_checks[0] = warning
        // step_checks[1] = attack obj spawn
        if(step > 5 && step_checks[0] == false) {
                // Random.Range(1, 4) gives 1 to 3, and a 1 aborts the pattern. Setting step to 0
                // keeps the later branches of this call from firing.
                int RNG = UnityEngine.Random.Range(1, 4);
                if(RNG == 1) {
                step = 0;
                DevoirRNG();
                ResetChecks();
                }
                else {
                    attacking = true;
                    if(anim.GetInteger("animID") != 12) {
                        anim.Play("Magic2 (12)", -1, 0f);
                        anim.SetInteger("animID", 12);
                    }
                    FXinstance = Instantiate(FXprefab) as GameObject;
                    FXinstance.transform.position = this.transform.position;
                    source.maxDistance = 110;
              step_checks[0] = true;
                }
        }
        if(step > 6 && step < 180) {
            CameraScript.shakeScreen(5f, 50, 0);
            // step2 grows by 60 * Time.deltaTime, which is 1.2 per call at a 0.02 time step. It
            // passes 6 on the sixth call and wraps after the ninth, so the sound repeats about
            // every nine calls.
            step2 += 60 * Time.deltaTime;
        }
        if(step2 > 6 && step_checks[3] == false && step < 180) {
            MainScr.audioHandler.PlayOneShot(source, devoirSFX[2], AudioHandler.AudioType.SFX);
            step_checks[3] = true;
        }
        // Clearing flag 3 together with step2 lets the sound fire again on the next cycle.
        if(step2 > 10) {
            step2 = 0;
            step_checks[3] = false;
        }
        if(step > 180 && step_checks[2] == false) {
            FXinstance2 = Instantiate(FXprefab2) as GameObject;
            FXinstance2.transform.position = offHand.transform.position;
            step_checks[2] = true;
        }
        if(step > 240 && step_checks[1] == false) {
            attack_obj_instance = Instantiate(attack_obj_prefab[5]) as GameObject;
            attack_obj_instance.transform.position = this.transform.position;
            EnemyDamage e = attack_obj_instance.GetComponent<EnemyDamage>();
            e.enemy = this.GetComponent<CommonEnemy>();
            if(attackBuff) {
        
                e.AttackDmg = Mathf.RoundToInt(e.AttackDmg * buffMultipler);
            }
            attacking = false;
            MainScr.audioHandler.PlayOneShot(source, devoirSFX[4], AudioHandler.AudioType.SFX);
            CameraScript.shakeScreen(100f, 6, 0);
            step_checks[1] = true;
        }
        if(step > 260) {
            anim.SetInteger("animID", 1);
        }
        if(step > 320) {
            // Restores the same range that hurt recovery sets, so an interruption or a normal
            // finish both leave it at 20.
            source.maxDistance = 20;
            step = -10;
            pattern = 4;
            ResetChecks();
        }
    }
    /// <summary>
    /// Everything happens at step 5: the warning, slash clip 13, and hitbox 4, parented and
    /// mirrored like the slashes. Past 85 the boss follows with the back dash instead of a roll.
    /// </summary>
    private void DevoirPattern10() { //** RETICULE SLAM
        // step_checks[0] = warning
        if(step > 5 && step_checks[0] == false) {
            FacePlayer();
            WarningFxInstance = Instantiate(WarningFxPrefab) as GameObject;
            WarningFxInstance.transform.position = new Vector3(this.transform.position.x,
                this.transform.position.y + 1f, this.transform.position.z);
            velocity = new Vector3(0, 0, 0);
            attacking = true;
            if(anim.GetInteger("animID") != 13) {
                anim.Play("Slash3 (13)", -1, 0f);
                anim.SetInteger("animID", 13);
            }
            attack_obj_instance = Instantiate(attack_obj_prefab[4]) as GameObject;
            attack_obj_instance.transform.position = this.transform.position;
            attack_obj_instance.transform.SetParent(this.transform, true);
            attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = this.GetComponent<CommonEnemy>();

            float c = facingDirection.x;
            Quaternion rot = attack_obj_instance.transform.GetChild(0).transform.localRotation;
            Vector3 aux2 = rot.eulerAngles;
            aux2.x = aux2.x * Mathf.Sign(aux2.x) * c;
            attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler(aux2.x, aux2.y, aux2.z);
            if(attackBuff) {
                EnemyDamage e = attack_obj_instance.GetComponent<EnemyDamage>();
                e.enemy = this.GetComponent<CommonEnemy>();
                e.AttackDmg = Mathf.RoundToInt(e.AttackDmg * buffMultipler);
            }
            step_checks[0] = true;
        }
        if(step > 85) {
            attacking = false;
            anim.SetInteger("animID", 1);
            step = 0;
            pattern = 4;
            ResetChecks();
        }
    }
    /// <summary>
    /// Timed by dead_step: a closing dialogue line at 30, chosen by BossDropItem, and the death
    /// effect at 360, offset 0.5 along the facing. Rewards and the arena release follow at 365, the
    /// defeat message at 605, and music, flags and a notification at 845 before the object destroys
    /// itself.
    /// </summary>
    private void DevoirPattern07() { //** DEATH
        if(anim.GetInteger("animID") != 11) {
            anim.SetInteger("animID", 11);
            anim.Play("Death (11)", -1, 0f);
        }
        // Each timed part is guarded by its own flag; EnemyDeath cleared them all before switching
        // here.
        if(dead_step > 30 && step_checks[2] == false) {
            DialogueManager main_dialogue = main.GetComponent<DialogueManager>();
            main_dialogue.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
            main_dialogue.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
            if(BossDropItem)
                main_dialogue.push(new DialogueTextWait(MainScr.GetString("devoir_dia09"), transform.gameObject, new Vector2(0, 0), 100, true));
            else
                main_dialogue.push(new DialogueTextWait(MainScr.GetString("devoir_dia06"), transform.gameObject, new Vector2(0, 0), 100, true));
            main_dialogue.init();
            step_checks[2] = true;
        }
        if(dead_step > 360 && step_checks[0] == false) {
            deathFXinstance = Instantiate(deathFXprefab) as GameObject;
            deathFXinstance.transform.position = new Vector3(this.transform.position.x+((0.5f)*facingDirection.x), this.transform.position.y, this.transform.position.z);
            step_checks[0] = true;

        }
        if(dead_step > 365 && step_checks[1] == false) {
            // The sword item, its achievement and its notification are granted only when
            // BossDropItem is set. Money, flags and the archive entry are granted either way.
            if(BossDropItem) {
                MainScr.achievementManager.SetAchievement("ACH14");
                GameData.inventory.Add(GameData.itemDatabase.GetItem("sworddevoir"));
                MainScr.ItemHudObj.GetComponent<ItemHUD>().Refresh(0);
                ItemNotifications.SetNotification(MainScr.GetString("itemget_02"), NotificationIcon);
            }
            // Cutscene mode stays on from here until the final branch at 845.
            MainScr.sys_cutscene = 1;
            MainScr.PlayerObj.GetComponent<Platformer3D>().ClearVelocities(true);
            CameraScript.shakeScreen(80f, 3, 0);
            Controller.setRumble(0.55f, 0.55f, 0.5f);
            GameData.SetFlag(82, 1);
            GameData.current.UnlockArchive(7);
            Platformer3D.AddMoney(money);
            for(int i = 0; i < Doors.Length; i++) {
                if(Doors[i] != null)
                    Doors[i].transform.gameObject.SetActive(false);
            }
            MainScr.CamMotherObj.GetComponent<CameraScript2D>().lockToQuadrants = false;
            ModelObj.transform.gameObject.SetActive(false);
            step_checks[1] = true;
        }
        if(dead_step > 605 && step_checks[3] == false) {
            BossDefeatedMsg.msg = "boss_dead01";
            BossDefeatedMsg.Activate();
            step_checks[3] = true;
        }
        // This branch has no flag of its own; destroying the object is what keeps it from
        // repeating.
        if(dead_step > 845) {
            MainScr.achievementManager.SetAchievement("ACH1");
            MainScr.MusicControllerObj.GetComponent<MusicController>().PlaySong(20, true, true);
            MainScr.sys_cutscene = 0;
            GameData.SetFlag(9, 7);
            GameData.SetFlag(10, 2);
            FranChatNotification.active = true;
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Death runs only when hp is at or below 0, the boss is not yet dead and it is on the ground,
    /// so a kill in mid-air waits for the landing. It clamps hp, turns invincible and removes the
    /// warning, last hitbox, first FX and health bar. It then plays the death sound, stops the
    /// music and HP bar, clears flags, freezes motion, ends any running dialogue and hands over to
    /// pattern 7.
    /// </summary>
    protected override void EnemyDeath() {
        if(hp <= 0 && !dead && charactercontroller.isGrounded) {
            hp = 0;
            invincible = true;
            if(WarningFxInstance != null)
                Destroy(WarningFxInstance.gameObject);
            if(attack_obj_instance != null)
                Destroy(attack_obj_instance.gameObject);
            if(FXinstance != null)
                Destroy(FXinstance.gameObject);
            if(HealthBarInstance != null)
                Destroy(HealthBarInstance.gameObject);
            SetHurtFace();
            soundInstance = Instantiate(soundPrefab) as GameObject;
            soundInstance.transform.position = this.transform.position;
            MainScr.audioHandler.PlayOneShot(soundInstance.GetComponent<AudioSource>(), death_sfx, AudioHandler.AudioType.SFX);
            MainScr.MusicControllerObj.GetComponent<MusicController>().currentBGM = -1;
            MainScr.MusicControllerObj.GetComponent<MusicController>().StopSong();
            BossHPBarScr.BossEnemyComponent = null;
            BossHPBarScr.active = false;
            
            ResetChecks();
            if(anim.GetInteger("animID") != 11) {
                anim.SetInteger("animID", 11);
                anim.Play("Death (11)", -1, 0f);
            }

            velocity = Vector3.zero;
            extraVelocity = Vector3.zero;

            if(main.GetComponent<DialogueManager>().IsActive) {
                main.GetComponent<DialogueManager>().EndDialogue(true, true);
            }
            MainScr.PlayerObj.GetComponent<Platformer3D>().ClearVelocities(true);
            pattern = 7;
            dead = true;
        }
    }
    protected override void Update() {
        base.Update();
    }
    /// <summary>
    /// Runs base physics first and does nothing more while the game is globally paused. Otherwise
    /// it handles the player-death dialogue and the phase 2 transition once each, counts cornerStep
    /// and resets state on hurt. It then runs the current pattern and finishes with the landing
    /// checks for the back dash and the jump.
    /// </summary>
    protected override void FixedUpdate() {
        base.FixedUpdate();
        if(!MainScr.isGlobalPaused()) {
            //PLAYER DEATH DIALOGUE
            if(Platformer3D.player_hp <= 0 && !playerDeathDialogue && fightStarted) {
                // Hides the boss's health bar and queues a taunt; the line differs when the boss
                // is still at full hp.
                HealthBarInstance.transform.gameObject.SetActive(false);
                DialogueManager main_dialogue = main.GetComponent<DialogueManager>();
                main_dialogue.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
                main_dialogue.push(new DialogueWait(10));
                main_dialogue.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
                if(max_hp == hp)
                    main_dialogue.push(new DialogueTextWait(MainScr.GetString("devoir_dia08"), transform.gameObject, new Vector2(0, 0), 70, true));
                else
                    main_dialogue.push(new DialogueTextWait(MainScr.GetString("devoir_dia07"), transform.gameObject, new Vector2(0, 0), 70, true));
                main_dialogue.init();
                // Set so the dialogue is queued only once and DevoirRNG switches to its fixed
                // choices.
                playerDeathDialogue = true;
            }
            //END PLAYER DEATH DIALOGUE

            //PHASE 2 TRANSITION
            if(!phase2Threshold && hp < Mathf.Ceil(max_hp * 30 / 100) && !dead) {
                // Phase 2 starts once, when hp < Ceil(max_hp * 30 / 100); with max_hp 100 that
                // happens at hp 29. It queues the speech, swaps the music and horn models, and
                // sets stun 10 above max_stun.
                DialogueManager main_dialogue = main.GetComponent<DialogueManager>();
                main_dialogue.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
                main_dialogue.push(new DialogueWait(70, false));
                main_dialogue.push(new DialogueWait(70, false));
                main_dialogue.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
                main_dialogue.push(new DialogueTextWait(MainScr.GetString("devoir_dia11"), transform.gameObject, new Vector2(0, 0), 90, true));
                main_dialogue.push(new DialogueWait(120, false));
                main_dialogue.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
                main_dialogue.push(new DialogueTextWait(MainScr.GetString("devoir_dia12"), transform.gameObject, new Vector2(0, 0), 90, true));
                main_dialogue.push(new DialogueWait(70, false));
                main_dialogue.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
                main_dialogue.push(new DialogueTextWait(MainScr.GetString("devoir_dia13"), transform.gameObject, new Vector2(0, 0), 90, true));
                main_dialogue.push(new DialogueWait(70, false));
                main_dialogue.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
                main_dialogue.push(new DialogueTextWait(MainScr.GetString("devoir_dia14"), transform.gameObject, new Vector2(0, 0), 90, true));
                main_dialogue.push(new DialogueWait(70, false));
                main_dialogue.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
                main_dialogue.push(new DialogueTextWait(MainScr.GetString("devoir_dia15"), transform.gameObject, new Vector2(0, 0), 90, true));
                main_dialogue.init();

                MainScr.MusicControllerObj.GetComponent<MusicController>().PlaySongExt(19, true, true);
                BrokenHorn.transform.gameObject.SetActive(true);
                BrokenHornHead.transform.gameObject.SetActive(true);
                FullHornHead.transform.gameObject.SetActive(false);
                stun = max_stun+10;
                phase2Threshold = true;
            }
            //END OF PHASE 2 TRANSITION
            Vector3 dist = transform.position - initPos;
            // This local dist hides the field; it measures ground-plane distance from the starting
            // position, not from the player.
            dist.y = 0;
            if(dist.sqrMagnitude > 6*6) {
                cornerStep += 60*Time.deltaTime;
            }
            // Runs on every call in which hurt is set, until SetStandardFace clears it. It undoes
            // pattern side effects (hidden model, changed gravity, widened audio range), rolls a
            // new pattern and destroys the last warning, hitbox and FX.
            if(hurt && (!dead)) {
                gravityMultiplier = 1;
                ModelObj.transform.gameObject.SetActive(true);
                airGravity = initAirGravity;
                groundGravity = initGroundGravity;
                source.maxDistance = 20;
                step2 = 0;
                ResetChecks();
                DevoirRNG();
                if(WarningFxInstance != null)
                    Destroy(WarningFxInstance.gameObject);
                if(attack_obj_instance != null)
                    Destroy(attack_obj_instance.gameObject);
                if(FXinstance != null)
                    Destroy(FXinstance.gameObject);
            }
            //PATTERN LIST
            if(pattern == 1)
                DevoirPattern01();
            else if(pattern == 2)
                DevoirPattern02();
            else if(pattern == 3)
                DevoirPattern03();
            else if(pattern == 4)
                DevoirPattern04();
            else if(pattern == 5)
                DevoirPattern05();
            else if(pattern == 6)
                DevoirPattern06();
            else if(pattern == 0)
                DevoirPattern00();
            else if(pattern == 7)
                DevoirPattern07();
            else if(pattern == 8)
                DevoirPattern08();
            else if(pattern == 9)
                DevoirPattern09();
            else if(pattern == 10)
                DevoirPattern10();
            else if(pattern == 12)
                DevoirPattern12();
            else if(pattern == 13)
                DevoirPattern13();
            else if(pattern == 14)
                DevoirPattern14();
            else if(pattern == 15)
                DevoirPattern15();
            // Landing checks run after this call's pattern, so they see the velocity the pattern
            // just set.
            if(charactercontroller != null) {
                // A back dash that is grounded while still moving upward switches animID back to
                // idle.
                if(pattern == 4 && charactercontroller.isGrounded && velocity.y > 0) {
                    anim.SetInteger("animID", 1);
                   
                }
                // A landing counts when the boss is grounded and falling after step 60. It spawns
                // hitbox 2 at the boss with any buff applied and restores the gravity saved at
                // launch. It then zeroes vertical speed and moves to recovery (pattern 8) from
                // step 0.
                if(pattern == 1 && charactercontroller.isGrounded && velocity.y < 0 && step > 60) {
                    attack_obj_instance = Instantiate(attack_obj_prefab[2]) as GameObject;
                    attack_obj_instance.transform.position = this.transform.position;
                    attack_obj_instance.transform.SetParent(this.transform, true);
                    attack_obj_instance.GetComponent<EnemyDamage>().enemy = this.GetComponent<CommonEnemy>();
                    if(attackBuff) {
                        EnemyDamage e = attack_obj_instance.GetComponent<EnemyDamage>();
                        e.enemy = this.GetComponent<CommonEnemy>();
                        e.AttackDmg = Mathf.RoundToInt(e.AttackDmg * buffMultipler);
                    }
                    airGravity = tempAirGravity;
                    groundGravity = tempGroundGravity;
                    velocity.y = 0;
                    attacking = false;
                    step = 0;
                    pattern = 8;
                    ResetChecks();
                }
            }
        }
    }
}
