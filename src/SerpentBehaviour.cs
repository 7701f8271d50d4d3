/*
 * Runs the serpent boss as a timed pattern machine. The value of `pattern` picks which PatternNN
 * runs each unpaused FixedUpdate. Each pattern fires attacks once step2 passes its thresholds,
 * with step_checks keeping each stage to one firing. When a pattern ends it resets and chooses the
 * next one, usually through RNG, which also sets SnakeHandler speed and SnakeNetwork's next path.
 * freezeStep holds step2 after a pattern ends until SnakeHandler reports a new path update. Taking
 * damage restarts with a new pattern.
 */
using UnityEngine;
using System;

public class SerpentBehaviour : CommonEnemy
{
    [Header("Serpent Behaviour")]
    public int pattern;
    /// <summary>
    /// Grows by 60 * deltaTime per unpaused, alert, unfrozen tick, so a threshold of 280 is about
    /// 4.7 s. ResetChecks sets it to 0.
    /// </summary>
    public float step2; // First Step Variable For Patterns
    public SnakeNetwork Network;
    SnakeHandler SH;
    /// <summary>
    /// Set when a pattern finishes. It is cleared when SnakeHandler.lastPathUpdate changes, so the
    /// next pattern's clock starts with the new path.
    /// </summary>
    bool freezeStep;

    public GameObject lockOnInstance;

    public AudioClip[] SFX;

    GameObject attack_obj_instance;
    public GameObject[] attack_obj_prefab;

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

    public Animator anim;

    /// <summary>
    /// One-shot flags for pattern stages. Each pattern uses its own indices, and all 32 are cleared
    /// together by ResetChecks.
    /// </summary>
    bool[] step_checks;
    Vector3 dist;
    Vector3 PlayerPos;
    /// <summary>
    /// The last lastPathUpdate value seen, seeded with Time.time in Awake.
    /// </summary>
    float timer;
    private Platformer3D p3d;

    protected override void Awake()
    {
        base.Awake();
        SH = GetComponent<SnakeHandler>();
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
        anim = GetComponent<Animator>();
        step_checks = new bool[32];
        ResetChecks();
        timer = Time.time;
    }

    /// <summary>
    /// Clears every flag and step2. Calling it after a new pattern is chosen makes that pattern
    /// start its thresholds from zero.
    /// </summary>
    void ResetChecks()
    {
        for (int i = 0; i < step_checks.Length; i++)
        {
            step_checks[i] = false;
        }
        step2 = 0;
    }

    void CheckDistanceToPlayer()
    {
        dist = transform.position - MainScr.PlayerObj.transform.position; // Checks distance from player in order to force repositioning with boss attacks.
        // Only the horizontal offset is kept.
        dist.y = 0;
    }

    /// <summary>
    /// Random.Range with int arguments excludes the maximum, so it returns 1 to 5. These map to
    /// patterns 1, 3, 4, 5 and 6, each with its own speed and path. Example: the previous pattern
    /// is 3 and the roll is 2, so pattern becomes 3 again and the method calls itself to roll
    /// again.
    /// </summary>
    void RNG()
    {
        CheckDistanceToPlayer();
        int temp_num = pattern;
        int randomPatternNum = UnityEngine.Random.Range(1, 6);
        if (randomPatternNum == 1)
        {
            CameraScript.shakeScreen(30.0f, 15.0f);
            pattern = 1;
            SH.speed = 50;
            Network.nextPath = 3;
        }
        else if (randomPatternNum == 2)
        {
            pattern = 3;
            SH.speed = 150;
            Network.nextPath = 2;
        }
        else if (randomPatternNum == 3)
        {
            CameraScript.shakeScreen(30.0f, 5.0f);
            pattern = 4;
            SH.speed = 300;
            Network.nextPath = 1;
        }
        else if (randomPatternNum == 4)
        {
            CameraScript.shakeScreen(30.0f, 15.0f);
            pattern = 5;
            SH.speed = 50;
            Network.nextPath = 3;
        }
        else if (randomPatternNum == 5)
        {
            pattern = 6;
            SH.speed = 150;
            Network.nextPath = 2;
        }
        if (temp_num == pattern) { RNG(); } // Checks if number chosen is the same again, and back out (generally for singular use of boss battle function)
    }

    /// <summary>
    /// Intro stage. Once step2 passes 1, it starts the boss music, names the boss, registers this
    /// enemy with the HP bar and enables the drop. It then leaves through RNG, which never rerolls
    /// here because pattern 0 is not among its results.
    /// </summary>
    void Pattern00()
    {
        if (step2 > 1)
        {
            MainScr.MusicControllerObj.GetComponent<MusicController>().PlaySong(2);
            BossNamesScr.bossname = "boss_02";
            BossHPBarScr.BossEnemyComponent = GetComponent<SerpentBehaviour>();
            BossHPBarScr.active = true;
            BossDropItem = true;
            step = 0; freezeStep = true;
            RNG(); 
            ResetChecks();
        }
    }

    /// <summary>
    /// Three shots from prefab 0 at this position, at step2 280, 290 and 300, about 1/6 s apart.
    /// Each is linked to this enemy through EnemyDamage. The pattern ends at 500.
    /// </summary>
    void Pattern01()
    {
        float spaceshots = 280; // LAST NUMBER USED IN ATTACK POSITION, AND NEXT NUMBER USED IN FREEZESTEP POSITION VALUE ADDITION
        if (step2 > spaceshots && !step_checks[1])
        {
            attack_obj_instance = Instantiate(attack_obj_prefab[0]);
            attack_obj_instance.transform.position = transform.position;
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
            step_checks[1] = true;
        }
        if (step2 > (spaceshots + 10) && !step_checks[2])
        {
            attack_obj_instance = Instantiate(attack_obj_prefab[0]);
            attack_obj_instance.transform.position = transform.position;
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
            step_checks[2] = true;
        }
        if (step2 > (spaceshots + 20) && !step_checks[3])
        {
            attack_obj_instance = Instantiate(attack_obj_prefab[0]);
            attack_obj_instance.transform.position = transform.position;
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
            step_checks[3] = true;
        }
        if (step2 > 500 && !step_checks[4])
        {
            step2 = 0; freezeStep = true;
            RNG();
            step_checks[4] = true;
            ResetChecks();
        }
    }

    /// <summary>
    /// A single spinner from prefab 2 at 280. At 500 it chains straight into pattern 3 with that
    /// pattern's speed and path, without calling RNG.
    /// </summary>
    void Pattern05()
    {
        float spinner = 280; // Last number used in attack position, and next number used in freezestep position value
        if (step2 > spinner && !step_checks[1])
        {
            CameraScript.shakeScreen(5.0f, 5.0f);
            attack_obj_instance = Instantiate(attack_obj_prefab[2]);
            attack_obj_instance.transform.position = transform.position;
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
            step_checks[1] = true;
        }
        if (step2 > 500 && !step_checks[4])
        {
            step2 = 0; freezeStep = true;
            pattern = 3;
            SH.speed = 150;
            Network.nextPath = 2;
            step_checks[4] = true;
            ResetChecks();
        }
    }

    void Pattern02()
    {
        if (step2 > 400 && !step_checks[2])
        {
        }
    }

    /// <summary>
    /// A strong shake and one prefab-1 attack at 340, with no EnemyDamage link set here. The
    /// pattern ends at 440.
    /// </summary>
    void Pattern03()
    {
        if (step2 > 340 && !step_checks[2])
        {
            CameraScript.shakeScreen(150.0f, 25.0f);
            attack_obj_instance = Instantiate(attack_obj_prefab[1]);
            attack_obj_instance.transform.position = transform.position;
            step_checks[2] = true;
        }
        if (step2 > (340 + 100) && !step_checks[3])
        {
            step2 = 0; freezeStep = true;
            RNG(); 
            step_checks[3] = true;
            ResetChecks();
        }
    }

    /// <summary>
    /// Same timing as Pattern03, but spawns prefab 2 with this enemy linked for damage.
    /// </summary>
    void Pattern06()
    {
        if (step2 > 340 && !step_checks[2])
        {
            CameraScript.shakeScreen(5.0f, 5.0f);
            attack_obj_instance = Instantiate(attack_obj_prefab[2]);
            attack_obj_instance.transform.position = transform.position;
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
            step_checks[2] = true;
        }
        if (step2 > (340 + 100) && !step_checks[3])
        {
            step2 = 0; freezeStep = true;
            RNG();
            step_checks[3] = true;
            ResetChecks();
        }
    }

    /// <summary>
    /// A shake only, at step2 above 1. The pattern ends above 95, about 1.6 s.
    /// </summary>
    void Pattern04()
    {
        if (step2 > 1 && !step_checks[2])
        {
            CameraScript.shakeScreen(90.0f, 10.0f);
            step_checks[2] = true;
        }
        if (step2 > (5 + 90) && !step_checks[1])
        {
            step2 = 0; freezeStep = true;
            RNG(); 
            step_checks[1] = true;
            ResetChecks();
        }
    }

    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// The base update runs first, so alert, hurt and dead hold their current values for the checks
    /// below.
    /// </summary>
    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        // A changed lastPathUpdate means the snake started a new path, which unfreezes step2.
        if (timer != SH.lastPathUpdate)
        {
            timer = SH.lastPathUpdate;
            freezeStep = false;
        }

        if (!MainScr.isGlobalPaused())
        {
            if (!freezeStep && alert)
            {
                step2 += 60.0f * Time.deltaTime;
            }
            // While not alert, the snake crawls at speed 2 on path 0.
            if (!alert)
            {
                SH.speed = 2;
                Network.nextPath = 0;
            }
            // Every tick spent hurt and alive restarts the clock, picks a new pattern and destroys
            // any warning, attack or FX instance still alive.
            if (hurt && !dead)
            {
                step2 = 0;
                ResetChecks();
                RNG();
                if (WarningFxInstance != null) { Destroy(WarningFxInstance.gameObject); }
                if (attack_obj_instance != null) { Destroy(attack_obj_instance.gameObject); }
                if (FXinstance != null) { Destroy(FXinstance.gameObject); }
            }
            // Combat idle is only forced outside cutscenes. Patterns 0 and 7 release it.
            if (MainScr.sys_cutscene == 0)
            {
                if (pattern != 0 && pattern != 7)
                {
                    p3d.forceCombatIdle = true;
                }
                else
                {
                    p3d.forceCombatIdle = false;
                }
            }

            // Values outside 0 to 6 run no pattern.
            if (pattern == 0)
            {
                Pattern00();
            }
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
        }
    }
}
