/*
 * Drives a boss enemy as a state machine run from FixedUpdate, where the integer pattern picks one
 * attack routine per tick. Each routine compares the inherited step counter against fixed
 * thresholds and uses step_checks flags so each timed action fires once. When the last threshold
 * passes, the routine zeroes step, rolls a new pattern in RNG and clears the flags. The intro runs
 * Pattern00 then Pattern09, which starts the boss music and HP bar. The fight then moves among the
 * rolled patterns until EnemyDeath switches to pattern 7 for the timed death sequence.
 */
using UnityEngine;

public class LustBehaviour : CommonEnemy
{
    [Header("LustBehaviour")]
    public int pattern = 0;
    /// <summary>
    /// Only ever set back to 0, by ResetChecks and on hurt; no routine here reads it.
    /// </summary>
    private float step2 = 0;
    public float regenStep = 0f;
    public ParticleSystem[] JumpFX;
    public ParticleSystem SplashFX;
    /// <summary>
    /// Latches so the half-health blood rain in RNG starts once rather than on every roll.
    /// </summary>
    public bool spawnedRain = false;
    public ParticleSystem BloodRainFX;
    public ParticleSystem[] PreAOEFX;
    public GameObject PreDeathFX;
    public GameObject DeathFX;
    public GameObject FaceInstance;
    public GameObject TorsoInstance;
    public GameObject[] Doors;
    public AudioClip[] frikkaSFX;
    private GameObject attack_obj_instance;
    private GameObject attack_obj_instance2;
    private GameObject attack_obj_instance3;
    public GameObject[] attack_obj_prefab;
    public GameObject SkyVomit;
    public Sprite NotificationIcon;
    public GameObject BossDropPrefab;
    private GameObject BossDropInstance;
    public Animator anim;
    /// <summary>
    /// One-shot latches, indexed per routine, so each timed action fires on the first tick past its
    /// threshold and not again. Different patterns reuse the same indices, so the array must be
    /// cleared with ResetChecks whenever the pattern changes.
    /// </summary>
    public bool[] step_checks;
    Vector3 initPos;
    Vector3 init_forward;
    /// <summary>
    /// Offset from the player to this enemy with y zeroed, so RNG measures range on the ground
    /// plane only.
    /// </summary>
    Vector3 dist;
    /// <summary>
    /// Landing x for Pattern06, tracked and clamped during the jump and applied when it lands.
    /// </summary>
    Vector3 playerPos;
    Platformer3D p3d;
    GameObject main;
    private float tempGroundGravity;
    private float tempAirGravity;
    /// <summary>
    /// The gravity values as they were in Awake. Every jump pattern restores from these, not from
    /// the temp copies.
    /// </summary>
    private float initAirGravity;
    private float initGroundGravity;
    protected override void Awake()
    {
        base.Awake();
        // Index 57 of MomoEvent gates the whole boss. The death sequence passes 57 to
        // GameData.SetFlag.
        if (GameData.current.MomoEvent[57] == 1)
            Destroy(gameObject);
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
        main = MainScr.MainObj;
        anim = GetComponent<Animator>();
        anim.Play("Idle", -1, 0);
        init_forward = transform.forward;
        initPos = transform.position;
        initAirGravity = airGravity;
        initGroundGravity = groundGravity;
        // The array must exist before ResetChecks runs, because ResetChecks loops over its Length.
        step_checks = new bool[32];
        ResetChecks();
    }
    private void Start()
    {
        // The pooler reuses the base class's AudioSource. Every PlayOneShot call below passes both
        // the source and this pooler.
        pooler = gameObject.AddComponent<AudioSourcePooler>();
        pooler.audioSource = source;
    }

    private void AnimationEnd()
    {
    }
    /// <summary>
    /// AltHurtAnim true plays the "Hurt" state and false plays "HurtAlt".
    /// </summary>
    protected override void SetHurtAnimation()
    {
        if (AltHurtAnim)
            anim.Play("Hurt", -1, 0);
        else
            anim.Play("HurtAlt", -1, 0);
    }
    /// <summary>
    /// Besides changing the face, puts gravity back to the Awake values and clears the latches. A
    /// hit taken mid-jump would otherwise leave the enemy floating on airGravity 0.1.
    /// </summary>
    void SetHurtFace()
    {
        airGravity = initAirGravity;
        groundGravity = initGroundGravity;
        ResetChecks();
        int iFace = FaceInstance.GetComponent<FaceAnimation>().HurtFace;
        FaceInstance.GetComponent<FaceAnimation>().SetFace(iFace);
    }
    void SetStandardFace()
    {
        int iFace = FaceInstance.GetComponent<FaceAnimation>().StandardFace;
        FaceInstance.GetComponent<FaceAnimation>().SetFace(iFace);
        // Clearing hurt here ends the per-tick interruption in FixedUpdate, which runs while hurt
        // stays true.
        hurt = false;
    }
    /// <summary>
    /// Clears every latch so the next routine's thresholds can fire. It does not reset step;
    /// callers zero step themselves.
    /// </summary>
    void ResetChecks()
    {
        for (int i = 0; i < step_checks.Length; i++)
            step_checks[i] = false;
        step2 = 0;
    }
    void CheckDistanceToPlayer()
    {
        dist = transform.position - MainScr.PlayerObj.transform.position;
        dist.y = 0;
    }
    /// <summary>
    /// Picks the next attack pattern. It also starts the sky effects once health falls below half,
    /// for example below 100 when max_hp is 200. It measures range each call and rerolls
    /// recursively until the result differs from the previous pattern.
    /// </summary>
    void RNG()
    {
        CheckDistanceToPlayer();
        gravityMultiplier = 1;

        if (hp < Mathf.Ceil(max_hp * 50 / 100))
        {
            if (!spawnedRain)
            {
                SkyVomit.transform.gameObject.SetActive(true);
                BloodRainFX.Play();
                spawnedRain = true;
            }
        }
        int PrevPattern = pattern;
        // A squared distance of 49 is a horizontal range of 7 units. Beyond it only the ranged
        // patterns 8 and 6 can be picked.
        if (dist.sqrMagnitude > 49)
        {
            // The integer Random.Range excludes its upper bound, so ran is 1 or 2, an even split
            // between 8 and 6.
            int ran = Random.Range(1, 3);
            if (ran == 1)
            {
                pattern = 8;
            }
            else if(ran >= 2)
            {
                pattern = 6;
            }
        }
        else if (dist.sqrMagnitude <= 49)
        {
            // ran is 1 to 7, each equally likely. It maps to patterns 1, 2, 3, 4, 8, 6 and 5 in
            // that order, so each close pattern has a one-in-seven chance before the reroll rule.
            int ran = Random.Range(1, 8);
            if (ran == 1)
            {
                pattern = 1;
            }
            else if (ran == 2)
            {
                pattern = 2;
            }
            else if (ran == 3)
            {
                pattern = 3;
            }
            else if (ran == 4)
            {
                pattern = 4;
            }
            else if (ran == 5)
            {
                pattern = 8;
            }
            else if (ran == 6)
            {
                pattern = 6;
            }
            else if (ran == 7)
            {
                pattern = 5;
            }
        }
        // A repeat triggers a fresh roll. At long range with pattern 8 current, each retry has a
        // one-in-two chance of landing on 6, so the recursion ends quickly in practice.
        if (PrevPattern == pattern)
            RNG();
    }
    /// <summary>
    /// First intro state. Once step passes 1, it hands off to the Pattern09 entrance with step
    /// zeroed.
    /// </summary>
    void Pattern00()
    {
        if (step > 1)
        {
            step = 0;
            pattern = 9;
            FacePlayer();
        }
    }
    /// <summary>
    /// Single swing. At step 6 it stops, faces the player and shows a warning marker 3 units above
    /// itself. At step 11 it spawns attack prefab 0 parented to itself. The pattern ends after step
    /// 120.
    /// </summary>
    void Pattern01()
    {
        if (step > 5 && step_checks[0] == false)
        {
            FacePlayer();
            anim.Play("Idle", -1, 0);
            WarningFxInstance = Object.Instantiate(WarningFxPrefab);
            WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + 3, transform.position.z);
            velocity = new Vector3(0, 0, 0);
            attacking = true;
            step_checks[0] = true;
        }
        if (step > 10 && step_checks[2] == false)
        {
            anim.Play("Melee1", -1, 0);
            attack_obj_instance = Object.Instantiate(attack_obj_prefab[0]) as GameObject;
            attack_obj_instance.transform.position = this.transform.position;
            // Parenting with worldPositionStays true keeps the hitbox at the enemy's current
            // position, and it follows the enemy from then on.
            attack_obj_instance.transform.SetParent(this.transform, true);
            // Yaw is 90 degrees when facing right (x = 1) and -90 when facing left (x = -1).
            attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
            float fx = facingDirection.x;
            Vector3 worldRotation = attack_obj_instance.transform.GetChild(0).transform.localRotation.eulerAngles;
            // eulerAngles reports angles from 0 to 360, so x times its sign is its absolute value.
            // Multiplying by the facing mirrors the tilt. For example, 30 becomes -30 when facing
            // is -1.
            worldRotation.x = (worldRotation.x * Mathf.Sign(worldRotation.x)) * fx;
            attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler(worldRotation);
            // Children 1 and 2 copy child 0's corrected rotation. The prefab therefore needs at
            // least three children, or GetChild throws.
            attack_obj_instance.transform.GetChild(1).transform.localRotation = Quaternion.Euler(worldRotation);
            attack_obj_instance.transform.GetChild(2).transform.localRotation = Quaternion.Euler(worldRotation);
            step_checks[2] = true;
        }
        if (step > 120)
        {
            step = 0;
            RNG();
            ResetChecks();
        }
    }
    /// <summary>
    /// Two-hit combo. Warning at step 6, prefab 0 with Melee1 at step 11, and prefab 1 with Melee2
    /// at step 116 after re-facing the player. The pattern ends after step 240.
    /// </summary>
    void Pattern02()
    {
        if (step > 5 && step_checks[0] == false)
        {
            FacePlayer();
            anim.Play("Idle", -1, 0);
            WarningFxInstance = Object.Instantiate(WarningFxPrefab);
            WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + 3, transform.position.z);
            velocity = new Vector3(0, 0, 0);
            attacking = true;
            step_checks[0] = true;
        }
        if (step > 10 && step_checks[2] == false)
        {
            anim.Play("Melee1", -1, 0);
            attack_obj_instance = Object.Instantiate(attack_obj_prefab[0]) as GameObject;
            attack_obj_instance.transform.position = this.transform.position;
            attack_obj_instance.transform.SetParent(this.transform, true);
            attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
            float fx = facingDirection.x;
            Vector3 worldRotation = attack_obj_instance.transform.GetChild(0).transform.localRotation.eulerAngles;
            worldRotation.x = (worldRotation.x * Mathf.Sign(worldRotation.x)) * fx;
            attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler(worldRotation);
            attack_obj_instance.transform.GetChild(1).transform.localRotation = Quaternion.Euler(worldRotation);
            attack_obj_instance.transform.GetChild(2).transform.localRotation = Quaternion.Euler(worldRotation);
            step_checks[2] = true;
        }
        if (step > 115 && step_checks[1] == false)
        {
            FacePlayer();
            anim.Play("Melee2", -1, 0);
            // This overwrites the reference to the first hitbox. A later hurt or death then
            // destroys only this newer instance.
            attack_obj_instance = Object.Instantiate(attack_obj_prefab[1]) as GameObject;
            attack_obj_instance.transform.position = this.transform.position;
            attack_obj_instance.transform.SetParent(this.transform, true);
            attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
            float fx = facingDirection.x;
            Vector3 worldRotation = attack_obj_instance.transform.GetChild(0).transform.localRotation.eulerAngles;
            worldRotation.x = (worldRotation.x * Mathf.Sign(worldRotation.x)) * fx;
            attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler(worldRotation);
            attack_obj_instance.transform.GetChild(1).transform.localRotation = Quaternion.Euler(worldRotation);
            attack_obj_instance.transform.GetChild(2).transform.localRotation = Quaternion.Euler(worldRotation);
            attacking = false;
            step_checks[1] = true;
        }
        if (step > 240)
        {
            step = 0;
            RNG();
            ResetChecks();
        }
    }
    /// <summary>
    /// Like Pattern01 but uses the Melee3 animation and prefab 2, with a longer recovery that ends
    /// after step 178.
    /// </summary>
    void Pattern03()
    {
        if (step > 5 && step_checks[0] == false)
        {
            FacePlayer();
            anim.Play("Idle", -1, 0);
            WarningFxInstance = Object.Instantiate(WarningFxPrefab);
            WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + 3, transform.position.z);
            velocity = new Vector3(0, 0, 0);
            attacking = true;
            step_checks[0] = true;
        }
        if (step > 10 && step_checks[2] == false)
        {
            anim.Play("Melee3", -1, 0);
            attack_obj_instance = Object.Instantiate(attack_obj_prefab[2]) as GameObject;
            attack_obj_instance.transform.position = this.transform.position;
            attack_obj_instance.transform.SetParent(this.transform, true);
            attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
            float fx = facingDirection.x;
            Vector3 worldRotation = attack_obj_instance.transform.GetChild(0).transform.localRotation.eulerAngles;
            worldRotation.x = (worldRotation.x * Mathf.Sign(worldRotation.x)) * fx;
            attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler(worldRotation);
            attack_obj_instance.transform.GetChild(1).transform.localRotation = Quaternion.Euler(worldRotation);
            attack_obj_instance.transform.GetChild(2).transform.localRotation = Quaternion.Euler(worldRotation);
            step_checks[2] = true;
        }
        if (step > 178)
        {
            step = 0;
            RNG();
            ResetChecks();
        }
    }
    /// <summary>
    /// Four-hit chain. Prefabs 0, 1, 0 and 2 spawn at steps 11, 111, 261 and 386, re-facing the
    /// player before each later hit. It clears attacking only at the end, after step 550.
    /// </summary>
    void Pattern04()
    {
        if (step > 5 && step_checks[0] == false)
        {
            FacePlayer();
            anim.Play("Idle", -1, 0);
            WarningFxInstance = Object.Instantiate(WarningFxPrefab);
            WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + 3, transform.position.z);
            velocity = new Vector3(0, 0, 0);
            attacking = true;
            step_checks[0] = true;
        }
        if (step > 10 && step_checks[2] == false)
        {
            anim.Play("Melee1", -1, 0);
            attack_obj_instance = Object.Instantiate(attack_obj_prefab[0]) as GameObject;
            attack_obj_instance.transform.position = this.transform.position;
            attack_obj_instance.transform.SetParent(this.transform, true);
            attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
            float fx = facingDirection.x;
            Vector3 worldRotation = attack_obj_instance.transform.GetChild(0).transform.localRotation.eulerAngles;
            worldRotation.x = (worldRotation.x * Mathf.Sign(worldRotation.x)) * fx;
            attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler(worldRotation);
            attack_obj_instance.transform.GetChild(1).transform.localRotation = Quaternion.Euler(worldRotation);
            attack_obj_instance.transform.GetChild(2).transform.localRotation = Quaternion.Euler(worldRotation);
            step_checks[2] = true;
        }
        if (step > 110 && step_checks[1] == false)
        {
            FacePlayer();
            anim.Play("Melee2", -1, 0);
            attack_obj_instance = Object.Instantiate(attack_obj_prefab[1]) as GameObject;
            attack_obj_instance.transform.position = this.transform.position;
            attack_obj_instance.transform.SetParent(this.transform, true);
            attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
            float fx = facingDirection.x;
            Vector3 worldRotation = attack_obj_instance.transform.GetChild(0).transform.localRotation.eulerAngles;
            worldRotation.x = (worldRotation.x * Mathf.Sign(worldRotation.x)) * fx;
            attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler(worldRotation);
            attack_obj_instance.transform.GetChild(1).transform.localRotation = Quaternion.Euler(worldRotation);
            attack_obj_instance.transform.GetChild(2).transform.localRotation = Quaternion.Euler(worldRotation);
            step_checks[1] = true;
        }
        if (step > 260 && step_checks[3] == false)
        {
            FacePlayer();
            anim.Play("Melee1", -1, 0);
            attack_obj_instance = Object.Instantiate(attack_obj_prefab[0]) as GameObject;
            attack_obj_instance.transform.position = this.transform.position;
            attack_obj_instance.transform.SetParent(this.transform, true);
            attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
            float fx = facingDirection.x;
            Vector3 worldRotation = attack_obj_instance.transform.GetChild(0).transform.localRotation.eulerAngles;
            worldRotation.x = (worldRotation.x * Mathf.Sign(worldRotation.x)) * fx;
            attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler(worldRotation);
            attack_obj_instance.transform.GetChild(1).transform.localRotation = Quaternion.Euler(worldRotation);
            attack_obj_instance.transform.GetChild(2).transform.localRotation = Quaternion.Euler(worldRotation);
            step_checks[3] = true;
        }
        if (step > 385 && step_checks[4] == false)
        {
            FacePlayer();
            anim.Play("Melee3", -1, 0);
            attack_obj_instance = Object.Instantiate(attack_obj_prefab[2]) as GameObject;
            attack_obj_instance.transform.position = this.transform.position;
            attack_obj_instance.transform.SetParent(this.transform, true);
            attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
            float fx = facingDirection.x;
            Vector3 worldRotation = attack_obj_instance.transform.GetChild(0).transform.localRotation.eulerAngles;
            worldRotation.x = (worldRotation.x * Mathf.Sign(worldRotation.x)) * fx;
            attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler(worldRotation);
            attack_obj_instance.transform.GetChild(1).transform.localRotation = Quaternion.Euler(worldRotation);
            attack_obj_instance.transform.GetChild(2).transform.localRotation = Quaternion.Euler(worldRotation);
            step_checks[4] = true;
        }
        if (step > 550)
        {
            attacking = false;
            step = 0;
            RNG();
            ResetChecks();
        }
    }
    /// <summary>
    /// Area attack. At step 6 it plays the AOE animation, the charge effects, sound 5 and the
    /// warning. At step 62 it spawns prefab 3 three units ahead along the facing. It ends after
    /// step 130.
    /// </summary>
    void Pattern05()
    {
        if (step > 5 && step_checks[0] == false)
        {
            FacePlayer();
            anim.Play("AOE", -1, 0);
            for (int i = 0; i < PreAOEFX.Length; i++)
                PreAOEFX[i].Play();
            MainScr.audioHandler.PlayOneShot(source, pooler, frikkaSFX[5], AudioHandler.AudioType.SFX, false, true, 0);
            WarningFxInstance = Object.Instantiate(WarningFxPrefab);
            WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + 3, transform.position.z);
            velocity = new Vector3(0, 0, 0);
            attacking = true;
            step_checks[0] = true;
        }
        if (step > 61 && step_checks[2] == false)
        {
            attacking = false;
            attack_obj_instance = Object.Instantiate(attack_obj_prefab[3]) as GameObject;
            // The 3-unit offset is multiplied by facing x, so the blast lands on the side the
            // enemy faces.
            attack_obj_instance.transform.position = new Vector3(this.transform.position.x + (3 * facingDirection.x), this.transform.position.y, this.transform.position.z);
            attack_obj_instance.transform.SetParent(this.transform, true);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
            step_checks[2] = true;
        }
        if (step > 130)
        {
            step = 0;
            RNG();
            ResetChecks();
        }
    }
    /// <summary>
    /// Leap onto the player. It floats up on reduced gravity while tracking the player's x. At step
    /// 106 it snaps to that x and slams down with a 300x gravity multiplier. At step 118 it spawns
    /// the impact hitbox, prefab 4. Stun immunity lasts until the pattern ends after step 200.
    /// </summary>
    void Pattern06()
    {
        if (step > 5 && step_checks[0] == false)
        {
            FacePlayer();
            MainScr.audioHandler.PlayOneShot(source, pooler, frikkaSFX[0], AudioHandler.AudioType.SFX, false, true, 0);
            anim.Play("Jump", -1, 0);
            // The temp copies are saved, but the landing restores from initAirGravity and
            // initGroundGravity instead.
            tempAirGravity = airGravity;
            tempGroundGravity = groundGravity;
            gravityMultiplier = 1;
            // Near-zero air gravity and no ground gravity let the upward pushes below carry the
            // enemy high and keep it there until the landing.
            airGravity = 0.1f;
            groundGravity = 0;
            CanIgnoreStun = true;
            velocity = new Vector3(0, 0, 0);
            for(int i=0;i < JumpFX.Length; i++)
                JumpFX[i].Play();
            step_checks[0] = true;
        }
        if(step>5 && step < 105)
        {
            playerPos = MainScr.PlayerObj.transform.position;
            // Clamps the landing x. Values above 900 become 900 and values below 870 become
            // 868.39, so a player at x 850 gets landed on at 868.39.
            if (playerPos.x > 900)
                playerPos.x = 900;
            if (playerPos.x < 870)
                playerPos.x = 868.39f;
            FacePlayer();
        }
        if(step>34 && step < 52)
        {
            // Added on each tick from step 35 to 51, 17 pushes of 50 stacked into velocity.y.
            velocity.y += 50;
        }
        if (step > 105 && step_checks[1] == false)
        {
            FacePlayer();
            anim.Play("Land", -1, 0);
            // Only x is changed. y and z stay, so the raised multiplier below pulls the enemy
            // straight down onto the stored spot.
            transform.position = new Vector3(playerPos.x, transform.position.y, transform.position.z);
            gravityMultiplier = 300;
            airGravity = initAirGravity;
            groundGravity = initGroundGravity;
            step_checks[1] = true;
        }
        if (step > 117 && step_checks[2] == false)
        {
            attack_obj_instance = Object.Instantiate(attack_obj_prefab[4]) as GameObject;
            attack_obj_instance.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
            attack_obj_instance.transform.SetParent(this.transform, true);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
            step_checks[2] = true;
        }
        if (step > 200)
        {
            CanIgnoreStun = false;
            step = 0;
            RNG();
            ResetChecks();
        }
    }
    /// <summary>
    /// Entrance leap. Every threshold is shifted 90 earlier than in Pattern06: landing at step 16,
    /// impact at 28 and exit at 111. The impact also starts the boss music, name, HP bar and drop
    /// flag. It does no rising or player tracking, so it lands where it started.
    /// </summary>
    void Pattern09()
    {
        float factor = 90;
        if (step > 1 && step_checks[0] == false)
        {
            FacePlayer();
            anim.Play("Jump", -1, 0);
            tempAirGravity = airGravity;
            tempGroundGravity = groundGravity;
            gravityMultiplier = 1;
            airGravity = 0.1f;
            groundGravity = 0;
            CanIgnoreStun = true;
            velocity = new Vector3(0, 0, 0);
            step_checks[0] = true;
        }
        if (step > 105 - factor && step_checks[1] == false)
        {
            FacePlayer();
            anim.Play("Land", -1, 0);
            gravityMultiplier = 300;
            airGravity = initAirGravity;
            groundGravity = initGroundGravity;
            step_checks[1] = true;
        }
        if (step > 117 - factor && step_checks[2] == false)
        {
            attack_obj_instance = Object.Instantiate(attack_obj_prefab[4]) as GameObject;
            attack_obj_instance.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
            attack_obj_instance.transform.SetParent(this.transform, true);
            EnemyDamage ED = attack_obj_instance.GetComponent<EnemyDamage>();
            ED.enemy = GetComponent<CommonEnemy>();
            MainScr.MusicControllerObj.GetComponent<MusicController>().PlaySong(22, true, true);
            BossNamesScr.bossname = "boss_08";
            // The HP bar reads this component from here on. EnemyDeath clears the reference again.
            BossHPBarScr.BossEnemyComponent = GetComponent<LustBehaviour>();
            BossHPBarScr.active = true;
            // Enables the reward branch in Pattern07. It is set only here, so the reward depends
            // on the entrance reaching this step.
            BossDropItem = true;
            step_checks[2] = true;
        }
        if (step > 200 - factor)
        {
            CanIgnoreStun = false;
            // Starting Pattern08 at -60 instead of 0 adds 60 steps of delay before its jump at
            // step 6.
            step = -60;
            pattern = 8;
            ResetChecks();
        }
    }
    /// <summary>
    /// Vomit volley. It jumps with reduced gravity, rises gently between steps 33 and 39 and
    /// switches to the Vomit animation at step 51. At step 106 it fires three projectiles, and at
    /// step 136 it restores gravity with a 2x multiplier. It ends after step 220.
    /// </summary>
    void Pattern08()
    {
        if (step > 5 && step_checks[0] == false)
        {
            FacePlayer();
            MainScr.audioHandler.PlayOneShot(source, pooler, frikkaSFX[0], AudioHandler.AudioType.SFX, false, true, 0);
            anim.Play("Jump", -1, 0);
            for (int i = 0; i < JumpFX.Length; i++)
                JumpFX[i].Play();
            tempAirGravity = airGravity;
            tempGroundGravity = groundGravity;
            gravityMultiplier = 1;
            airGravity = 0.1f;
            groundGravity = 0;
            CanIgnoreStun = true;
            velocity = new Vector3(0, 0, 0);
            step_checks[0] = true;
        }
        if(step>32 && step < 40)
        {
            velocity.y += 5;
        }
        if (step > 50 && step_checks[3] == false)
        {
            anim.Play("Vomit", -1, 0);
            attacking = true;
            step_checks[3] = true;
        }
        if (step > 105 && step_checks[2] == false)
        {
            CommonEnemy c = GetComponent<CommonEnemy>();
            attack_obj_instance = Object.Instantiate(attack_obj_prefab[5]) as GameObject;
            // Each projectile spawns 1.5 units ahead and 4 units up, with z fixed at -113 instead
            // of following this object. They are not parented, so they move independently of the
            // enemy.
            attack_obj_instance.transform.position = new Vector3(this.transform.position.x + (1.5f * facingDirection.x), this.transform.position.y + 4, -113);
            // On the projectiles the EnemyDamage sits on child 0, not on the root as with the
            // melee prefabs.
            attack_obj_instance.transform.GetChild(0).GetComponent<EnemyDamage>().enemy = c;
            LustVomitAttack LVA = attack_obj_instance.gameObject.GetComponent<LustVomitAttack>();
            LVA.facing = facingDirection.x;
            // Three identical projectiles differ only in power x, 0.01, 0.02 and 0.03, so each
            // flies a different distance.
            LVA.power = new Vector3(0.01f, 0, 0);
            attack_obj_instance = Object.Instantiate(attack_obj_prefab[5]) as GameObject;
            attack_obj_instance.transform.position = new Vector3(this.transform.position.x + (1.5f * facingDirection.x), this.transform.position.y + 4, -113);
            attack_obj_instance.transform.GetChild(0).GetComponent<EnemyDamage>().enemy = c;
            LustVomitAttack LVA2 = attack_obj_instance.gameObject.GetComponent<LustVomitAttack>();
            LVA2.facing = facingDirection.x;
            LVA2.power = new Vector3(0.02f, 0, 0);
            attack_obj_instance = Object.Instantiate(attack_obj_prefab[5]) as GameObject;
            attack_obj_instance.transform.position = new Vector3(this.transform.position.x + (1.5f * facingDirection.x), this.transform.position.y + 4, -113);
            attack_obj_instance.transform.GetChild(0).GetComponent<EnemyDamage>().enemy = c;
            LustVomitAttack LVA3 = attack_obj_instance.gameObject.GetComponent<LustVomitAttack>();
            LVA3.facing = facingDirection.x;
            LVA3.power = new Vector3(0.03f, 0, 0);
            step_checks[2] = true;
        }
        if(step > 135 && step_checks[1] == false)
        {
            attacking = false;
            // A 2x multiplier gives a slower descent than the 300x slam of the leap patterns.
            gravityMultiplier = 2;
            airGravity = initAirGravity;
            groundGravity = initGroundGravity;
            step_checks[1] = true;
        }
        if (step > 220)
        {
            CanIgnoreStun = false;
            step = 0;
            RNG();
            ResetChecks();
        }
    }
    /// <summary>
    /// Death sequence, timed by dead_step instead of step. Thresholds: 165 fades the music, 285
    /// grants rewards, detonates and hides the model, 525 shows the defeated banner, and 795 opens
    /// the doors, sets progress flags and destroys the boss. EnemyDeath clears step_checks first,
    /// so these latch indices start fresh.
    /// </summary>
    void Pattern07()
    {
        // Re-plays Death only when another state has taken over, so the clip is not restarted
        // every tick.
        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Death"))
            anim.Play("Death", -1, 0);

        if (dead_step < 285)
            CameraScript.shakeScreen(1, 7, 0, 30);
        if (dead_step > 165f && step_checks[2] == false)
        {
            MainScr.MusicControllerObj.GetComponent<MusicController>().fadeOut = true;
            MainScr.MusicControllerObj.GetComponent<MusicController>().currentBGM = -1;
            step_checks[2] = true;
        }

        if (dead_step > 285 && step_checks[1] == false)
        {
            // The item, achievement and notification come only if the entrance set BossDropItem.
            // The money and flags below are granted either way.
            if (BossDropItem)
            {
                MainScr.achievementManager.SetAchievement("ACH14");
                GameData.inventory.Add(GameData.itemDatabase.GetItem("crescentslash2"), false, 1);
                MainScr.ItemHudObj.GetComponent<ItemHUD>().Refresh(0);
                ItemNotifications.SetNotification(MainScr.GetString("itemget_09"), NotificationIcon);
            }
            MainScr.PlayerObj.GetComponent<Platformer3D>().ClearVelocities(true);
            soundInstance = (GameObject)Instantiate(soundPrefab);
            soundInstance.transform.position = this.transform.position;
            // Unparenting keeps the explosion effect alive after the model is hidden and the
            // object is destroyed.
            DeathFX.transform.parent = null;
            DeathFX.transform.gameObject.SetActive(true);
            MainScr.audioHandler.PlayOneShot(source, pooler, frikkaSFX[2], AudioHandler.AudioType.SFX, false, true, 0);
            CameraScript.shakeScreen(80, 4, 0, 30);
            Controller.setRumble(0.55f, 0.55f, 0.5f, 1);
            GameData.SetFlag(57, 1);
            GameData.current.UnlockArchive(6);
            Platformer3D.AddMoney(2000);
            ModelObj.transform.gameObject.SetActive(false);
            step_checks[1] = true;
        }

        if (dead_step > 525)
        {
            if (step_checks[4] == false)
            {
                BossDefeatedMsg.msg = "boss_dead01";
                BossDefeatedMsg.Activate();
                step_checks[4] = true;
            }
        }
        // This block has no latch because Destroy ends the component. Doors are deactivated so the
        // exits open.
        if (dead_step > 795)
        {
            MainScr.achievementManager.SetAchievement("ACH5");
            MainScr.sys_cutscene = 0;
            for (int i = 0; i < Doors.Length; i++)
            {
                Doors[i].transform.gameObject.SetActive(false);
            }
            GameData.SetFlag(9, 18);
            GameData.SetFlag(10, 2);
            FranChatNotification.active = true;
            Destroy(this.gameObject);
        }
    }
    /// <summary>
    /// Runs the kill only when health is gone, the enemy is not already dead and it is on the
    /// ground. A lethal hit in the air does nothing here until a call after it lands. Once it
    /// passes, it sets dead so it fires once, clears the pending hitbox, warning and health bar,
    /// and moves to pattern 7.
    /// </summary>
    protected override void EnemyDeath()
    {
        if (hp <= 0 && !dead && charactercontroller.isGrounded)
        {
            hp = 0;
            invincible = true;
            if (WarningFxInstance != null)
                Destroy(WarningFxInstance.gameObject);
            if (attack_obj_instance != null)
                Destroy(attack_obj_instance.gameObject);
            if (HealthBarInstance != null)
                Destroy(HealthBarInstance.gameObject);
            // Also restores the Awake gravity, undoing any jump pattern's low gravity before the
            // death sequence.
            SetHurtFace();
            soundInstance = (GameObject)Instantiate(soundPrefab);
            soundInstance.transform.position = this.transform.position;
            MainScr.audioHandler.PlayOneShot(soundInstance.GetComponent<AudioSource>(), death_sfx, AudioHandler.AudioType.SFX, false, true, 0);
            MainScr.sys_cutscene = 1;
            BossHPBarScr.BossEnemyComponent = null;
            BossHPBarScr.active = false;
            ResetChecks();
            SkyVomit.transform.gameObject.SetActive(false);
            anim.Play("Death", -1, 0);
            MainScr.audioHandler.PlayOneShot(source, pooler, frikkaSFX[1], AudioHandler.AudioType.SFX, false, true, 0);
            // Attaching to the torso at local zero makes the pre-death effect follow the torso
            // during the Death animation.
            PreDeathFX.transform.SetParent(TorsoInstance.transform);
            PreDeathFX.transform.localPosition = Vector3.zero;
            PreDeathFX.transform.gameObject.SetActive(true);
            DeathFX.transform.parent = null;
            // Placed 1 unit ahead along the facing and 2 units up. It is detached now so the later
            // activation in Pattern07 appears there.
            DeathFX.transform.position = new Vector3(this.transform.position.x + (1f * facingDirection.x), this.transform.position.y + 2, this.transform.position.z);
            velocity = Vector3.zero;
            extraVelocity = Vector3.zero;
            // Zeroes the player's motion as well as the boss's.
            p3d.ClearVelocities(true);
            pattern = 7;
            dead = true;
        }
    }
    /// <summary>
    /// Plays the landing splash behind the facing direction. For example, splashDistance 2 with
    /// facing 1 puts it at local x -2. It also plays sounds 3 and 4 and shakes the camera.
    /// </summary>
    void LustLanding(float splashDistance)
    {
        SplashFX.transform.localPosition = new Vector3(splashDistance * facingDirection.x * -1, 0.5f, 0);
        SplashFX.Play();
        MainScr.audioHandler.PlayOneShot(source, pooler, frikkaSFX[3], AudioHandler.AudioType.SFX, false, true, 0);
        MainScr.audioHandler.PlayOneShot(source, pooler, frikkaSFX[4], AudioHandler.AudioType.SFX, false, true, 0);
        CameraScript.shakeScreen(10, 10, 0, 30);
    }
    protected override void Update()
    {
        base.Update();
    }
    /// <summary>
    /// Base physics runs first, then this class's logic runs only when the game is not globally
    /// paused.
    /// </summary>
    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        if (!MainScr.isGlobalPaused())
        {
            // Runs on every tick while hurt is true, not once per hit. Each tick it rerolls the
            // pattern and removes the pending warning and hitbox, so the interrupted attack cannot
            // land.
            if (hurt && !dead)
            {
                step2 = 0;
                ResetChecks();
                RNG();
                if(WarningFxInstance!=null)
                    Destroy(WarningFxInstance.gameObject);
                if(attack_obj_instance!=null)
                    Destroy(attack_obj_instance.gameObject);
            }
            // The patterns are tested in order. A pattern value outside 0 to 9 runs nothing.
            if (pattern == 0)
                Pattern00();
            else if (pattern == 1)
            {
                Pattern01();
            }
            else if (pattern == 2)
            {
                Pattern02();
            }
            else if (pattern == 3)
            {
                Pattern03();
            }
            else if (pattern == 4)
            {
                Pattern04();
            }
            else if (pattern == 5)
            {
                Pattern05();
            }
            else if (pattern == 6)
            {
                Pattern06();
            }
            else if (pattern == 7)
            {
                Pattern07();
            }
            else if (pattern == 8)
            {
                Pattern08();
            }
            else if (pattern == 9)
            {
                Pattern09();
            }
        }
    }
}
