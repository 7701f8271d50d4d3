/*
 * Runs a boss fight as a timed state machine built on CommonEnemy: FixedUpdate dispatches on
 * pattern to one of eight Pattern methods. Each method fires actions when the inherited step, or
 * dead_step once dead, passes fixed thresholds, and uses step_checks so each action fires only
 * once. When a pattern finishes it resets step, calls RNG to pick the next pattern from the
 * player's horizontal distance and the current phase, and clears the flags. Taking damage abandons
 * the current pattern, destroys live attack objects and re-rolls. EnemyDeath hands over to pattern
 * 6, which plays out rewards, trap removal and the closing sequence before destroying the object.
 */
using UnityEngine;
using Fungus;

public class FrikkaBehaviour : CommonEnemy
{
    [Header("FrikkaBehaviour")]
    public GameObject PostCut;
    /// <summary>
    /// Routine FixedUpdate runs each tick: 0 is the opening state, 1–5 and 7 are attacks chosen by
    /// RNG, and 6 is death. Any value outside 0–7 makes the boss do nothing.
    /// </summary>
    public int pattern;
    /// <summary>
    /// Once true, RNG draws from the larger tables that include pattern 3. It is set the first time
    /// hp drops below 65% of max_hp, rounded up.
    /// </summary>
    public bool phase2Threshold = false;
    private float step2 = 0f;
    public GameObject DeathFX;
    public ParticleSystem SmokeFX;

    public GameObject[] attack_obj_prefab;
    private GameObject attack_obj_instance;
    private GameObject attack_obj_instance2;
    private GameObject attack_obj_instance3;
    public GameObject FaceInstance;
    public GameObject KnifeObj;
    /// <summary>
    /// Picks which of three taunt lines Pattern03 shows; it cycles 0, 1, 2, 0.
    /// </summary>
    public int TauntID;
    /// <summary>
    /// A value of 1 makes the next taunt start the poison traps, and any other value starts the
    /// fire traps. Each taunt flips it, so the two sets alternate.
    /// </summary>
    public int trapType;

    public GameObject[] Doors;
    public AudioClip[] frikkaSFX;

    private GameObject deathFXinstance;
    public GameObject deathFXprefab;
    private GameObject deathFXinstance2;
    public GameObject deathFXprefab2;

    private GameObject FXinstance;
    public GameObject FXprefab;
    private GameObject FXinstance2;
    public GameObject FXprefab2;
    private GameObject FXinstance3;
    public GameObject FXprefab3;
    private GameObject FXinstance4;
    public GameObject FXprefab4;
    public GameObject FXinstance5;
    public GameObject FXinstance6;
    public GameObject FXinstance7;

    public GeyserTrapController[] fireTraps;
    public GeyserTrapController[] poisonTraps;

    public Sprite NotificationIcon;

    public GameObject BossDropPrefab;
    private GameObject BossDropInstance;

    public Animator anim;

    /// <summary>
    /// One-shot flags for the timed blocks inside a pattern. Different patterns reuse the same
    /// indices, so ResetChecks must run whenever the pattern changes.
    /// </summary>
    public bool[] step_checks;

    /// <summary>
    /// Spawn position. Pattern05 moves the boss back here when a jump ends outside x 4..30.
    /// </summary>
    private Vector3 initPos;
    private Vector3 init_forward;

    private Vector3 dist;
    private Vector3 playerPos;
    private Platformer3D p3d;
    private GameObject main;

    private float tempGroundGravity;
    private float tempAirGravity;
    /// <summary>
    /// Gravity values captured in Awake, so that Pattern05's low-gravity jump, its early exit and
    /// SetHurtFace can restore them.
    /// </summary>
    private float initAirGravity;
    private float initGroundGravity;

    protected override void Awake()
    {
        base.Awake();
        // Destroy is deferred to the end of the frame, so the rest of Awake still runs on a boss
        // that is being removed.
        if (GameData.current.MomoEvent[102] == 1)
        {
            Destroy(this.gameObject);
        }
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
        main = MainScr.MainObj;
        anim = GetComponent<Animator>();
        anim.Play("IdleFrikka", -1, 0f);
        init_forward = transform.forward;
        initPos = transform.position;
        initAirGravity = airGravity;
        initGroundGravity = groundGravity;
        // Replaces any inspector-sized array with 32 flags; the patterns use indices 0–4 only.
        step_checks = new bool[32];
        ResetChecks();
    }

    void AnimationEnd()
    {
    }

    protected override void SetHurtAnimation()
    {
        if (AltHurtAnim)
        {
            anim.Play("Hurt", -1, 0f);
        }
        else
        {
            anim.Play("HurtAlt", -1, 0f);
        }
    }

    /// <summary>
    /// Undoes Pattern05's gravity change and clears the step flags, so a hit during a jump falls
    /// normally and the interrupted pattern's blocks can fire again. Then it shows the face
    /// animation's hurt face.
    /// </summary>
    private void SetHurtFace()
    {
        airGravity = initAirGravity;
        groundGravity = initGroundGravity;
        ResetChecks();
        int facenum = FaceInstance.GetComponent<FaceAnimation>().HurtFace;
        FaceInstance.GetComponent<FaceAnimation>().SetFace(facenum);
    }

    /// <summary>
    /// Also clears hurt, which is what stops FixedUpdate's per-tick interrupt handling.
    /// </summary>
    private void SetStandardFace()
    {
        int facenum = FaceInstance.GetComponent<FaceAnimation>().StandardFace;
        FaceInstance.GetComponent<FaceAnimation>().SetFace(facenum);
        hurt = false;
    }

    private void ResetChecks()
    {
        for (int i = 0; i < step_checks.Length; i++)
        {
            step_checks[i] = false;
        }
        step2 = 0f;
    }

    private void CheckDistanceToPlayer()
    {
        // Height is zeroed so only horizontal separation decides range; a player directly above
        // counts as close.
        dist = transform.position - MainScr.PlayerObj.transform.position;
        dist.y = 0;
    }

    /// <summary>
    /// Random.Range with ints excludes its upper bound, so Range(1, 6) yields 1–5. Phase one draws
    /// 1, 4, 5, 7 when far and 1, 2, 4, 5, 7 when near. Phase two draws 1, 3, 5, 7, 4 when far and
    /// 1, 2, 4, 5, 7, 3 when near. So the thrust (2) only happens near, and the taunt (3) only in
    /// phase two.
    /// </summary>
    private void RNG()
    {
        CheckDistanceToPlayer();

        // Returns gravityMultiplier to 1 after Pattern05 has set it to 200.
        gravityMultiplier = 1f;

        int prevPattern = pattern;

        if (phase2Threshold)
        {
            // Exactly 7 units counts as short range.
            if (dist.sqrMagnitude > 7f * 7f)
            {
                // Comparing sqrMagnitude with 7*7 = 49 avoids a square root. A player 8 units away
                // gives 64 and takes the far table.
                int p = UnityEngine.Random.Range(1, 6);

                if (p == 1)
                {
                    pattern = 1;
                }
                else if (p == 2)
                {
                    pattern = 3;
                }
                else if (p == 3)
                {
                    pattern = 5;
                }
                else if (p == 4)
                {
                    pattern = 7;
                }
                else if (p == 5)
                {
                    pattern = 4;
                }
            }
            else if (dist.sqrMagnitude <= 7f * 7f)
            {
                int p = UnityEngine.Random.Range(1, 7);

                if (p == 1)
                {
                    pattern = 1;
                }
                else if (p == 2)
                {
                    pattern = 2;
                }
                else if (p == 3)
                {
                    pattern = 4;
                }
                else if (p == 4)
                {
                    pattern = 5;
                }
                else if (p == 5)
                {
                    pattern = 7;
                }
                else if (p == 6)
                {
                    pattern = 3;
                }
            }
        }
        else if (hp < Mathf.Ceil(max_hp * 65f / 100f))
        {
            // Do phase 2
            if (!phase2Threshold)
            {
                // Example: max_hp 100 gives Ceil(65) = 65, so hp 64.9 triggers the switch and hp
                // 65 does not. The first phase-two pattern is always the taunt, and the stun
                // immunity stays on until Pattern03 ends.
                CanIgnoreStun = true;
                pattern = 3;
                phase2Threshold = true;
            }
        }
        else if (dist.sqrMagnitude > 7f * 7f)
        {
            int p = UnityEngine.Random.Range(1, 5);

            if (p == 1)
            {
                pattern = 1;
            }
            else if (p == 2)
            {
                pattern = 4;
            }
            else if (p == 3)
            {
                pattern = 5;
            }
            else if (p == 4)
            {
                pattern = 7;
            }
        }
        else if (dist.sqrMagnitude <= 7f * 7f)
        {
            int p = UnityEngine.Random.Range(1, 6);

            if (p == 1)
            {
                pattern = 1;
            }
            else if (p == 2)
            {
                pattern = 2;
            }
            else if (p == 3)
            {
                pattern = 4;
            }
            else if (p == 4)
            {
                pattern = 5;
            }
            else if (p == 5)
            {
                pattern = 7;
            }
        }

        // Prevent getting the same pattern
        if (prevPattern == pattern)
        {
            // Each table has at least four entries, so a repeat is redrawn quickly. On the phase
            // switch, if the previous pattern was already 3, the redraw comes from the phase-two
            // tables.
            RNG();
        }
    }

    /// <summary>
    /// After the first step this starts the fight music, registers the boss with the HP bar and
    /// enables the drop that Pattern06 checks. It then goes straight to the jump attack instead of
    /// through RNG.
    /// </summary>
    private void Pattern00()
    {
        if (step > 1f)
        {
            // Play battle music
            MainScr.MusicControllerObj.GetComponent<MusicController>().PlaySong(29, true, true);

            BossNamesScr.bossname = "boss_07";
            BossHPBarScr.BossEnemyComponent = GetComponent<FrikkaBehaviour>();
            BossHPBarScr.active = true;
            BossDropItem = true;
            step = 0f;
            pattern = 5;
        }
    }

    private void Pattern01()
    {
        if (step > 5f && !step_checks[0])
        {
            FacePlayer();
            anim.Play("IdleFrikka", -1, 0f);
            // Warning marker one unit above the boss during the windup. EnemyDeath and the hurt
            // path destroy it if it is still alive.
            WarningFxInstance = Instantiate(WarningFxPrefab);
            WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z);
            // Stops any movement left over from a backdash, so the slash is thrown in place.
            velocity = new Vector3(0f, 0f, 0f);
            attacking = true;

            
            step_checks[0] = true;
        }

        if (step > 10f && !step_checks[2])
        {
            anim.Play("SlashFrikka (20)", -1, 0f);

            attack_obj_instance = Instantiate(attack_obj_prefab[0]);
            attack_obj_instance.transform.position = transform.position;
            // Parented to the boss so the hitbox follows her while it exists. A y rotation of 90
            // times facing aims it left or right.
            attack_obj_instance.transform.SetParent(transform, true);
            attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();

            float d = facingDirection.x;
            Vector3 v = attack_obj_instance.transform.GetChild(0).transform.localRotation.eulerAngles;
            // v.x * Sign(v.x) gives the size of the child's x angle, and d then applies the facing
            // sign. A 30-degree tilt stays 30 when facing is +1 and becomes -30 when facing is -1,
            // which mirrors the swing.
            v.x = v.x * Mathf.Sign(v.x) * d;
            attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler(v);

            step_checks[2] = true;
        }

        if (step > 30f && !step_checks[1])
        {
            // Second hitbox, spawned 20 steps after the first and built the same way from prefab
            // 1.
            attack_obj_instance2 = Instantiate(attack_obj_prefab[1]);
            attack_obj_instance2.transform.position = transform.position;
            attack_obj_instance2.transform.SetParent(transform, true);
            attack_obj_instance2.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
            attack_obj_instance2.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();

            float d = facingDirection.x;
            Vector3 v = attack_obj_instance2.transform.GetChild(0).transform.localRotation.eulerAngles;
            v.x = v.x * Mathf.Sign(v.x) * d;
            attack_obj_instance2.transform.GetChild(0).transform.localRotation = Quaternion.Euler(v);

            step_checks[1] = true;
        }

        if (step > 95f)
        {
            attacking = false;
            anim.Play("IdleFrikka", -1, 0f);
            anim.SetInteger("animID", 1);
            // Resetting to -1 rather than 0 adds one step before the next pattern's thresholds.
            step = -1f;
            RNG();
            ResetChecks();
        }
    }

    /// <summary>
    /// Close-range thrust: facing at step 1, the attack at 5, then a long recovery until 170.
    /// </summary>
    private void Pattern02()
    {
        if (step > 1f && !step_checks[0])
        {
            FacePlayer();
            anim.Play("IdleFrikka", -1, 0f);
            attacking = true;

            step_checks[0] = true;
        }


        if (step > 5f && !step_checks[2])
        {
            FacePlayer();
            anim.Play("ThrustFrikka (21)", -1, 0f);
            anim.SetInteger("animID", 21);
            // Turns on the knife's ghosting trail; resetTimer 60 is passed to GhostingCreate as
            // is.
            GhostingCreate gc = KnifeObj.GetComponent<GhostingCreate>();
            gc.active = true;
            gc.resetTimer = 60f;
            attack_obj_instance = Instantiate(attack_obj_prefab[2]);
            attack_obj_instance.transform.position = transform.position;
            attack_obj_instance.transform.SetParent(transform, true);
            attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();


            step_checks[2] = true;
        }

        if (step > 170f)
        {
            attacking = false;
            anim.SetInteger("animID", 1);
            step = 0f;
            RNG();
            ResetChecks();
        }
    }

    /// <summary>
    /// Taunt plus traps: face the player at 1, taunt animation at 5, dialogue and trap start at 45,
    /// end at 120.
    /// </summary>
    private void Pattern03()
    {
        if (step > 1f && !step_checks[0])
        {
            FacePlayer();
            anim.Play("IdleFrikka", -1, 0f);

            step_checks[0] = true;
        }

        if (step > 5f && !step_checks[2])
        {
            
            anim.Play("TauntFrikka (22)", -1, 0f);

            step_checks[2] = true;
        }

        if (step > 45f && !step_checks[3])
        {
            
            DialogueManager dm = main.GetComponent<DialogueManager>();
            dm.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
            dm.push(new DialogueAnimMouth(transform.gameObject));
            // This default text covers any TauntID outside 0–2; the branches below replace it for
            // 0, 1 and 2.
            DialogueTextWait dt = new DialogueTextWait(MainScr.GetString("frikka_taunt"), transform.gameObject, new Vector2(0, 1.5f), 100f, true, false);
            if (TauntID == 0)
            {
                dt = new DialogueTextWait(MainScr.GetString("frikka_taunt"), transform.gameObject, new Vector2(0, 1.5f), 100f, true, false);
            }
            else if (TauntID == 1)
            {
                dt = new DialogueTextWait(MainScr.GetString("frikka_taunt2"), transform.gameObject, new Vector2(0, 1.5f), 100f, true, false);
            }
            else if (TauntID == 2)
            {
                dt = new DialogueTextWait(MainScr.GetString("frikka_taunt3"), transform.gameObject, new Vector2(0, 1.5f), 100f, true, false);
            }
            // A value above 2 is used once and then wraps to 0.
            TauntID++;
            if (TauntID > 2)
            {
                TauntID = 0;
            }
            dt.SetUnclamp(true);
            dm.push(dt);
            // Voice, mouth animation and text are pushed in that order before init starts
            // playback.
            dm.init();

            if (trapType == 1)
            {
                for (int i = 0; i < poisonTraps.Length; i++)
                {
                    // Only idle traps are started; a trap still active from an earlier taunt keeps
                    // its current step.
                    if (!poisonTraps[i].active)
                    {
                        poisonTraps[i].active = true;
                        poisonTraps[i].step = 0f;
                    }
                }
                trapType = 0;
            }
            else
            {
                for (int i = 0; i < fireTraps.Length; i++)
                {
                    if (!fireTraps[i].active)
                    {
                        fireTraps[i].active = true;
                        fireTraps[i].step = 0f;
                    }
                }
                trapType = 1;
            }

            step_checks[3] = true;
        }

        if(step > 120f)
        {
            // Clears the stun immunity that the phase switch turned on. Resetting step to -180
            // gives the longest pause after any pattern.
            CanIgnoreStun = false;
            anim.SetInteger("animID", 1);
            step = -180f;
            RNG();
            ResetChecks();
        }
    }

    /// <summary>
    /// Backdash, then a thrown knife: dash at 5, stop at 40, throw animation at 55 (20+20+15),
    /// knife released at 85, next pattern at 170.
    /// </summary>
    private void Pattern04()
    {
        if (step > 5f && !step_checks[0])
        {
            FacePlayer();
            anim.Play("Backdash", -1, 0f);

            MainScr.audioHandler.PlayOneShot(source, frikkaSFX[0], AudioHandler.AudioType.SFX);
            
            // FacePlayer has just run, so a negative multiple of facingDirection.x moves her away
            // from the player.
            velocity = new Vector3(-30f * facingDirection.x, 0f, 0f);
            
            step_checks[0] = true;
        }

        if (step > 20f * 2f && !step_checks[3])
        {
            velocity.x = 0f;
            step_checks[3] = true;
        }

        float throw_time = 20f + 20f + 15f;

        if (step > throw_time && !step_checks[1])
        {
            attacking = true;
            anim.Play("FrikkaThrow", -1, 0f);

            step_checks[1] = true;
        }

        // Launches knife
        if (step > throw_time + 30f && !step_checks[2])
        {
            attack_obj_instance = Instantiate(attack_obj_prefab[3]);
            // Spawned one unit ahead and 1.5 units up. Its z is set absolutely, from -101 plus 2
            // times facing, rather than from the boss's own z.
            attack_obj_instance.transform.position = new Vector3(transform.position.x + 1f * facingDirection.x,transform.position.y + 1.5f,-101f + 2f * facingDirection.x);
            attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 90);
            
            // The signed power sends the knife in the facing direction; EnemyDamage.enemy links
            // its hits back to this boss.
            attack_obj_instance.GetComponent<ThiefKnife>().power = 0.2f * facingDirection.x;
            attack_obj_instance.GetComponent<ThiefKnife>().rotate = true;

            attack_obj_instance.GetComponent<EnemyDamage>().enemy = this;
            
            // attacking is cleared as soon as the knife leaves, before the recovery wait.
            attacking = false;

            step_checks[2] = true;
        }

        if (step > 170f)
        {
            step = 0;
            RNG();
            ResetChecks();
        }

    }

    /// <summary>
    /// Jump with a downward knife fan. Takeoff is at 5, upward thrust runs between 32 and 35,
    /// knives are thrown at 80, and normal gravity returns at 105; the next pattern starts at 160.
    /// </summary>
    private void Pattern05()
    {
        if (step > 5f && !step_checks[0])
        {
            FacePlayer();
            
            anim.Play("Jump", -1, 0f);
            tempAirGravity = airGravity;
            tempGroundGravity = groundGravity;
            gravityMultiplier = 1f;
            // Low-gravity arc: air gravity drops to 0.1 and ground gravity to 0 until they are
            // restored. CanIgnoreStun keeps hits from interrupting the jump.
            airGravity = .1f;
            groundGravity = 0;

            CanIgnoreStun = true;

            attacking = true;

            step_checks[0] = true;
        }

        if (step > 32f && !step_checks[1])
        {
            MainScr.audioHandler.PlayOneShot(source, frikkaSFX[0], AudioHandler.AudioType.SFX);

            step_checks[1] = true;
        }

        // The interval is open, so only ticks whose step lies strictly between 32 and 35 each add
        // 20 upward. The jump height depends on how many ticks fall in that window.
        if (step > 32f && step < 35f)
        {
            velocity.y += 20f;
        }

        if (step > 78f && !step_checks[3])
        {
            if (transform.position.x > 30 || transform.position.x < 4)
            {
                // Smoke starts two steps before the position check at 80 moves her.
                SmokeFX.Play();
            }
            step_checks[3] = true;
        }

        if (step > 80f && !step_checks[2])
        {
            // Outside x 4..30 she throws nothing. She is put back at initPos, and the pattern ends
            // early with step -120.
            if (transform.position.x > 30 || transform.position.x < 4)
            {
                transform.position = initPos;
                anim.Play("IdleFrikka", -1, 0f);
                anim.SetInteger("animID", 1);
                FacePlayer();
                attacking = false;
                // Repeats the gravity restore from step 105 here, because the return skips those
                // blocks.
                gravityMultiplier = 200;
                airGravity = initAirGravity;
                groundGravity = initGroundGravity;
                CanIgnoreStun = false;
                step = -120f;
                RNG();
                ResetChecks();
                return;
            }

            // Three poison knives leave from the same point. Their horizontal speeds are 0.1, 0.2
            // and 0.3 times facing, with the same downward 0.25, so they land in a spread ahead of
            // her.
            const float vel = .25f;
            MainScr.audioHandler.PlayOneShot(source, frikkaSFX[1], AudioHandler.AudioType.SFX);
            attack_obj_instance = Instantiate(attack_obj_prefab[5]);
            attack_obj_instance2 = Instantiate(attack_obj_prefab[5]);
            attack_obj_instance3 = Instantiate(attack_obj_prefab[5]);

            attack_obj_instance.transform.position = new Vector3(transform.position.x + 1f * facingDirection.x, transform.position.y, transform.position.z);
            attack_obj_instance2.transform.position = new Vector3(transform.position.x + 1f * facingDirection.x, transform.position.y, transform.position.z);
            attack_obj_instance3.transform.position = new Vector3(transform.position.x + 1f * facingDirection.x, transform.position.y, transform.position.z);

            Vector3 realvel = new Vector3(.1f * facingDirection.x, -vel, 0);
            attack_obj_instance.GetComponent<FrikkaPoisonKnife>().power = realvel;
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = this;

            realvel = new Vector3(.2f * facingDirection.x, -vel, 0);
            attack_obj_instance2.GetComponent<FrikkaPoisonKnife>().power = realvel;
            attack_obj_instance2.GetComponent<EnemyDamage>().enemy = this;

            realvel = new Vector3(.3f * facingDirection.x, -vel, 0);
            attack_obj_instance3.GetComponent<FrikkaPoisonKnife>().power = realvel;
            attack_obj_instance3.GetComponent<EnemyDamage>().enemy = this;

            step_checks[2] = true;
        }

        if (step > 80f + 25f)
        {
            attacking = false;
            // Restores normal gravity with gravityMultiplier 200, which the next RNG call sets
            // back to 1. Stun immunity ends one step later.
            gravityMultiplier = 200;
            airGravity = initAirGravity;
            groundGravity = initGroundGravity;
        }

        if (step > 80f + 26f)
        {
            CanIgnoreStun = false;
        }

        if (step > 80f + 80f)
        {
            step = 0f;
            RNG();
            ResetChecks();
        }
    }

    /// <summary>
    /// Death sequence timed by dead_step rather than step. EnemyDeath clears step_checks before
    /// switching here, so each block runs once.
    /// </summary>
    private void Pattern06()
    {
        // Replays the death clip whenever the animator has left that state, holding the pose for
        // the whole sequence.
        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("DeathFrikka"))
        {
            anim.Play("DeathFrikka", -1, 0f);
        }

        if (dead_step > 1f && !step_checks[3])
        {
            // A small push opposite her facing direction.
            extraVelocity = new Vector3(facingDirection.x * -5f, 0f, 0f);
            step_checks[3] = true;
        }

        if (dead_step > 30f + 30f && !step_checks[2])
        {
            // At 60 the key item is given whether or not BossDropItem is set.
            Inventory inventory = GameData.inventory; ItemDB itemDatabase = GameData.itemDatabase; string itemCode = "thiefkey";
            inventory.Add(itemDatabase.GetItem(itemCode), false, 1);
            MainScr.ItemHudObj.GetComponent<ItemHUD>().Refresh(0);
            ItemNotifications.SetNotification(MainScr.GetString("itemget_31"), NotificationIcon);
            step_checks[2] = true;
        }

        if (dead_step > 224f && !step_checks[0])
        {
            soundInstance = Instantiate(soundPrefab);
            soundInstance.transform.position = transform.position;
            MainScr.audioHandler.PlayOneShot(soundInstance.GetComponent<AudioSource>(), frikkaSFX[2], AudioHandler.AudioType.SFX);

            // At 224 the death effect starts and every trap object is destroyed, so no trap
            // outlives the fight.
            DeathFX.transform.gameObject.SetActive(true);
            // Destroy traps
            for (int i = 0; i < poisonTraps.Length; i++)
            {
                Destroy(poisonTraps[i].gameObject);
            }
            for (int i = 0; i < fireTraps.Length; i++)
            {
                Destroy(fireTraps[i].gameObject);
            }
            step_checks[0] = true;
        }

        if (dead_step > 225f && !step_checks[1])
        {
            // Only Pattern00 sets BossDropItem, so the drop item and this achievement depend on
            // the fight having started through it.
            if (BossDropItem)
            {
                MainScr.achievementManager.SetAchievement("ACH14");
                Inventory inventory = GameData.inventory; ItemDB itemDatabase = GameData.itemDatabase; string itemCode = "frikkadrop";
                inventory.Add(itemDatabase.GetItem(itemCode), false, 1);
                MainScr.ItemHudObj.GetComponent<ItemHUD>().Refresh(0);
                ItemNotifications.SetNotification(MainScr.GetString("itemget_30"), NotificationIcon);
            }

            MainScr.PlayerObj.GetComponent<Platformer3D>().ClearVelocities(true);
            CameraScript.shakeScreen(80f, 15f);
            Controller.setRumble(0.55f, 0.55f, 0.5f, 1);
            GameData.SetFlag(102, 1);
            GameData.current.UnlockArchive(9);
            GameData.current.UnlockArchive(10);


            Platformer3D.AddMoney(1000);
            // Hides the model one step after the death effect appears; the object itself stays
            // until 615.
            ModelObj.transform.gameObject.SetActive(false);
            step_checks[1] = true;
        }

        if (dead_step > 345f && !step_checks[4])
        {
            BossDefeatedMsg.msg = "boss_dead02";
            BossDefeatedMsg.Activate();
            step_checks[4] = true;
        }

        // PostCut is enabled before Destroy, and Destroy waits until the end of the frame, so both
        // take effect together.
        if (dead_step > 615f)
        {
            MainScr.achievementManager.SetAchievement("ACH4");
            Platformer3D.ClearStatusEffects();
            PostCut.transform.gameObject.SetActive(true);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Coin toss, then retreat: facing at 5, coin at 40, backdash animation at 60, dash at 70, next
    /// pattern at 140.
    /// </summary>
    private void Pattern07()
    {
        if (step > 5f && !step_checks[1])
        {
            playerPos = MainScr.PlayerObj.transform.position;

            FacePlayer();
            anim.Play("Coin", -1, 0f);
            attacking = true;

            step_checks[1] = true;
        }

        if (step > 40f && !step_checks[2])
        {
            MainScr.audioHandler.PlayOneShot(source, frikkaSFX[3], AudioHandler.AudioType.SFX);
            attack_obj_instance = Instantiate(attack_obj_prefab[4]);
            attack_obj_instance.transform.position = new Vector3(transform.position.x + 0.5f * facingDirection.x, transform.position.y + 2f, transform.position.z);
            // The coin reads facing in its Start, which runs after these assignments, to choose
            // its throw direction.
            attack_obj_instance.GetComponent<FrikkaCoin>().enemy = this;
            attack_obj_instance.GetComponent<FrikkaCoin>().facing = facingDirection.x;

            step_checks[2] = true;
        }

        const float throw_time = 40f + 30f;

        if (step > throw_time - 10f && !step_checks[4])
        {
            attacking = false;
            FacePlayer();
            anim.Play("Backdash", -1, 0f);
            step_checks[4] = true;
        }

        if (step > throw_time && !step_checks[0])
        {
            MainScr.audioHandler.PlayOneShot(source, frikkaSFX[0], AudioHandler.AudioType.SFX);
            
            // Twice the Pattern04 dash speed, again away from the player.
            velocity = new Vector3(-60f * facingDirection.x, 0f, 0f);
            
            step_checks[0] = true;
        }

        if (step > throw_time + 75f && !step_checks[3])
        {
            velocity.x = 0f;
            step_checks[3] = true;
        }

        if (step > 140f)
        {
            step = 0;
            RNG();
            ResetChecks();
        }

    }

    /// <summary>
    /// The death only starts when she is grounded; while airborne with hp at or below zero, this
    /// call does nothing. It tears down the warning marker, live hitboxes, FX and health bar, stops
    /// the music and the boss bar, and hands over to pattern 6.
    /// </summary>
    protected override void EnemyDeath()
    {
        if (hp <= 0f && !dead)
        {
            if (charactercontroller.isGrounded)
            {
                hp = 0f;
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
                if (FXinstance != null)
                {
                    Destroy(FXinstance.gameObject);
                }
                if (HealthBarInstance != null)
                {
                    Destroy(HealthBarInstance.gameObject);
                }

                SetHurtFace();

                soundInstance = Instantiate(soundPrefab);
                soundInstance.transform.position = transform.position;
                MainScr.audioHandler.PlayOneShot(soundInstance.GetComponent<AudioSource>(), death_sfx, AudioHandler.AudioType.SFX);

                // currentBGM is set to -1 before StopSong, so no track is marked as current.
                MainScr.MusicControllerObj.GetComponent<MusicController>().currentBGM = -1;
                MainScr.MusicControllerObj.GetComponent<MusicController>().StopSong(false);
                MainScr.sys_cutscene = 1;
                BossHPBarScr.BossEnemyComponent = null;
                BossHPBarScr.active = false;
                ResetChecks();

                FacePlayer();

                anim.Play("DeathFrikka", -1, 0f);
                velocity = Vector3.zero;
                extraVelocity = Vector3.zero;
                
                // A taunt dialogue still open from Pattern03 is closed so it does not overlap the
                // death sequence.
                if (main.GetComponent<DialogueManager>().IsActive)
                {
                    main.GetComponent<DialogueManager>().EndDialogue(true, true);
                }

                p3d.ClearVelocities(true);
                // The ResetChecks call above has already cleared the flags Pattern06 relies on.
                pattern = 6;
                dead = true;
            }
        }
    }

    protected override void Update()
    {
        base.Update();
    }

    protected override void FixedUpdate()
    {
        // The base update runs first. The hurt handling and the pattern dispatch below are both
        // skipped while the game is globally paused.
        base.FixedUpdate();

        if (!MainScr.isGlobalPaused())
        {
            // This runs on every tick that hurt stays set, until hurt is cleared (SetStandardFace
            // does this). Each time it restarts the flags, re-rolls the pattern and destroys the
            // marker, hitboxes and FX the interrupted pattern spawned.
            if (hurt && !dead)
            {
                step2 = 0f;
                ResetChecks();
                RNG();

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
                if (FXinstance != null)
                {
                    Destroy(FXinstance.gameObject);
                }
            }

            // Each Pattern method advances its own timeline; the returns mean at most one runs per
            // tick.
            if (pattern == 0)
            {
                Pattern00();
                return;
            }
            else if (pattern == 1)
            {
                Pattern01();
                return;
            }
            else if (pattern == 2)
            {
                Pattern02();
                return;
            }
            else if (pattern == 3)
            {
                Pattern03();
                return;
            }
            else if (pattern == 4)
            {
                Pattern04();
                return;
            }
            else if (pattern == 5)
            {
                Pattern05();
                return;
            }
            else if (pattern == 6)
            {
                Pattern06();
                return;
            }
            else if (pattern == 7)
            {
                Pattern07();
                return;
            }
        }
    }
}
