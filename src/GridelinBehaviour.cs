/*
 * Drives a boss fight as a state machine on pattern, using the inherited step counter for timing
 * and the step_check flags so each stage fires once. Pattern 1 waits for the player to come within
 * 4 units horizontally, and pattern 2 plays the intro and arms the boss. Pattern 4, a targeted
 * strike, then repeats, alternating with pattern 5, two sweeping attacks, once HealCore is
 * destroyed. While HealCore exists, blockHit makes OnTriggerStay show a message instead of passing
 * hits to the base class. After EnemyDeath sets dead, step3 counts three seconds before the
 * fight's camera, objects and music are wound down.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;


/////////////////////////////////////////////////////////////////////////////////
//
// Gridelin Boss Fight
//
//////////////////////////////////////////////////////////////////////////////////

public class GridelinBehaviour : CommonEnemy
{
    [HeaderAttribute("--GridelinBehaviour--")]
    public PostProcessingProfile PostProcessProfile;
    public GameObject deathFx;
    public ParticleSystem flashFx;
    public ParticleSystem barrierFx;
    public GameObject[] ObjsToActivate;
    public string msg;
    public GameObject HealCore;
    public GameObject AtkCore;
    private BoxCollider bc;

    /// <summary>
    /// Uses 1 for idle, 2 for the intro, 4 for the main attack and 5 for the core attack; no other
    /// values are used.
    /// </summary>
    public int pattern = 1;
    public float step2;
    public float step3;
    /// <summary>
    /// FixedUpdate clears this once HealCore is gone, and OnTriggerStay reads it.
    /// </summary>
    private bool blockHit = true;
    public float attackStep;

    public GameObject PosRef1;
    public GameObject PosRef2;

    public GameObject attack_obj_prefab;
    public GameObject attack_obj_prefab2;
    public AudioClip[] sfx;
    // Animator for sprite attacks
    private Animator anim;
    private GameObject attack_obj_instance;
    private GameObject attack_obj_instance2;
    private Vector3 init_forward;
    public bool step_check1;
    public bool step_check2;
    public bool step_check3;
    public bool step_check4;
    public bool step_check5;
    public bool step_check6;
    private bool alertSound;
    /// <summary>
    /// Captured once per main-attack cycle at the player's position raised 1 unit, with z forced to
    /// -100. Later warnings and the strike reuse it, so the strike lands where the player was at
    /// the first warning.
    /// </summary>
    private Vector3 targetPos;
    private Vector3 finalDir;

    private Vector3 dist;
    private Vector3 playerPos;

    private MusicController MJ;
    public AfterImage gc;
    public GameObject ac;
    public GameObject col;

    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();
        bc = GetComponent<BoxCollider>();
        MJ = MainScr.MusicControllerObj.GetComponent<MusicController>();
        anim = GetComponent<Animator>();
        init_forward = transform.forward;
        anim.Play("GridelinIdle", -1, 0f);
        pattern = 1;
    }

    private void CheckDistanceToPlayer()
    {
        // Only the horizontal offset is kept, so the trigger range in pattern 1 ignores height and
        // depth.
        dist = transform.position - MainScr.PlayerObj.transform.position;
        dist.y = 0;
        dist.z = 0;
    }

    protected override void SetHurtAnimation()
    {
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

    void ResetChecks()
    {
        step_check1 = false;
        step_check2 = false;
        step_check3 = false;
        step_check4 = false;
        step_check5 = false;
        step_check6 = false;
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
            // Checked on every tick: once the HealCore object is destroyed, the barrier stops and
            // hits are no longer blocked. Nothing here sets blockHit back to true.
            if (HealCore == null)
            {
                barrierFx.Stop();
                blockHit = false;
            }

            if (hurt)
            {
                // Stage flags are cleared but step is not, so every stage whose threshold has
                // already passed fires again on the next tick. For example, a hurt at step 200 in
                // pattern 4 replays all three warnings and recaptures targetPos.
                ResetChecks();

                step2 = 0;
                step2up = false;

                if (WarningFxInstance != null)
                {
                    Destroy(WarningFxInstance.gameObject);
                }
            }

            // Idle
            if (pattern == 1)
            {
                CheckDistanceToPlayer();
                // A sqrMagnitude below 16 means the player is within 4 units along x.
                if (dist.sqrMagnitude < 16)
                {
                    // Only the first two objects are turned on here; the rest wait for the second
                    // intro stage.
                    ObjsToActivate[0].transform.gameObject.SetActive(true);
                    ObjsToActivate[1].transform.gameObject.SetActive(true);
                    alert = true;
                    // step restarts at 0 for the intro timeline, which compares it against 0 and
                    // 60.
                    step = 0;
                    pattern = 2;
                    ResetChecks();
                }
            }
            // Sequence
            else if (pattern == 2)
            {
                // FX A
                if (step > 0 && !step_check1)
                {
                    MainScr.CamMotherObj.GetComponent<CameraScript2D>().lockToQuadrants = true;
                    flashFx.Play();
                    step_check1 = true;
                }

                // FX B
                if (step > 60 && !step_check2)
                {
                    // Swaps the camera's post-processing profile and the music for the fight, then
                    // activates all ObjsToActivate, including the first two again.
                    MainScr.MainCameraObj.GetComponent<PostProcessingBehaviour>().profile = PostProcessProfile;
                    MainScr.MusicControllerObj.GetComponent<MusicController>().PlaySong(28, true, true);

                    for (int i = 0; i < ObjsToActivate.Length; i++)
                    {
                        ObjsToActivate[i].transform.gameObject.SetActive(true);
                    }

                    MainScr.audioHandler.PlayOneShot(source, sfx[0], AudioHandler.AudioType.SFX, false, true, 0f);

                    // Until this point the boss cannot be harmed; the collider, peaceful and
                    // invincible are switched together.
                    bc.enabled = true;
                    peaceful = false;
                    invincible = false;

                    barrierFx.Play();

                    pattern = 4;
                    // Starting pattern 4 at -180 delays its first warning until step passes 60,
                    // which is 240 units after the switch.
                    step = -180; ;
                    ResetChecks();
                }
            }  

            // Main Attack
            else if (pattern == 4)
            {
                // First Warning Flash
                if (step > (60) && !step_check2)
                {
                    // Two warnings spawn here, one above the boss and one at the target.
                    // WarningFxInstance keeps only the last one created, and that is the one the
                    // hurt branch and EnemyDeath destroy.
                    WarningFxInstance = Instantiate(WarningFxPrefab);
                    WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z);
                    targetPos = new Vector3(MainScr.PlayerObj.transform.position.x, MainScr.PlayerObj.transform.position.y + 1f, -100);
                    WarningFxInstance = Instantiate(WarningFxPrefab);
                    WarningFxInstance.transform.position = targetPos;
                    attacking = true;
                    step_check2 = true; ;
                }

                // Second Warning Flash
                if (step > (120) && !step_check4)
                {
                    WarningFxInstance = Instantiate(WarningFxPrefab);
                    WarningFxInstance.transform.position = targetPos;
                    step_check4 = true;
                }

                // Third Warning Flash
                if (step > (180) && !step_check5)
                {
                    WarningFxInstance = Instantiate(WarningFxPrefab);
                    WarningFxInstance.transform.position = targetPos;
                    step_check5 = true;
                }


                // Attack
                if (step > (240) && !step_check3)
                {
                    attack_obj_instance = Instantiate(attack_obj_prefab);
                    attack_obj_instance.transform.position = targetPos;
                    // The strike's EnemyDamage sits on the prefab's first child and is linked back
                    // to this boss.
                    attack_obj_instance.transform.GetChild(0).GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
                    attacking = false;
                    step_check3 = true;
                }

                // A cycle lasts until step passes 250 and then restarts at 0. Only the cycle end
                // checks HealCore, so pattern 5 starts at the first cycle end after that core is
                // gone.
                if (step > 250)
                {
                    ResetChecks();
                    step = 0f;
                    if (HealCore == null)
                    {
                        pattern = 5;
                    }
                }
            }


            // Cores Attack
            else if (pattern == 5)
            {

                // First Warning Flash
                if (step > (30) && !step_check2)
                {
                    // Each of PosRef1 and PosRef2 gets its own warning 60 units before the
                    // sweeping attacks spawn there.
                    WarningFxInstance = Instantiate(WarningFxPrefab);
                    WarningFxInstance.transform.position = PosRef1.transform.position;
                    WarningFxInstance = Instantiate(WarningFxPrefab);
                    WarningFxInstance.transform.position = PosRef2.transform.position;
                    attacking = true;
                    step_check2 = true;
                }


                // Attack
                if (step > (90f) && !step_check3)
                {
                    attack_obj_instance = Instantiate(attack_obj_prefab2);
                    attack_obj_instance.transform.position = PosRef1.transform.position;
                    attack_obj_instance.GetComponent<GridelinMovingAttack>().direction = -1; // Towards right side
                    attack_obj_instance2 = Instantiate(attack_obj_prefab2);
                    attack_obj_instance2.transform.position = PosRef2.transform.position;
                    attack_obj_instance2.GetComponent<GridelinMovingAttack>().direction = 1; // Towards left side
                    attacking = false;
                    step_check3 = true;
                }

                if (step > 180)
                {
                    // After 180, the boss returns to pattern 4; since HealCore stays gone, the two
                    // patterns keep alternating.
                    ResetChecks();
                    step = 0f;
                    pattern = 4;
                }
            }

            // Activates after boss has died, 
            if (dead)
            {
                // step3 starts rising only once EnemyDeath has set dead; 180 is three seconds at
                // 60 units per second.
                step3 += 60f * Time.deltaTime;
            }

            // Ends the boss fight by destroying everything, moving the camera back, etc.
            if (step3 > 180)
            {
                // Runs on every tick after step3 passes 180. It unlocks the camera, hides the
                // first two ObjsToActivate, fades the music out and clears SpecificDeathEvent.
                GameData.SetFlag(98, 3);
                MainScr.CamMotherObj.GetComponent<CameraScript2D>().lockToQuadrants = false;
                ObjsToActivate[0].transform.gameObject.SetActive(false);
                ObjsToActivate[1].transform.gameObject.SetActive(false);
                MJ.currentBGM = -1;
                MJ.fadeOut = true;
                SpecificDeathEvent = false;
            }

        }

    }

    private void Shoot()
    {
        // Spawns half a unit above the boss, with z set to zDepth when forceZDepth is on, and
        // scales the projectile's damage by attack_multiplier.
        Vector3 spawnPos = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
        if (forceZDepth)
        {
            spawnPos.z = zDepth;
        }

        MainScr.audioHandler.PlayOneShot(source, sfx[0], AudioHandler.AudioType.SFX, false, true, 0f);

        attack_obj_instance = Instantiate(attack_obj_prefab);
        attack_obj_instance.transform.position = spawnPos;
        EnemyDamage dmg = attack_obj_instance.transform.GetChild(0).GetComponent<EnemyDamage>();
        dmg.enemy = GetComponent<CommonEnemy>();
        dmg.AttackDmg = dmg.AttackDmg * attack_multiplier;
    }


    protected override void EnemyDeath()
    {
        // The dead check makes the body run once, even if hp stays at or below zero across ticks.
        if ((hp <= 0) && (dead == false))
        {

            Platformer3D.AddXP(xp);
            invincible = true;

            // Pending warnings, attacks and the health bar are removed so none of them outlive the
            // boss.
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

            if (HealthBarInstance != null)
            {
                Destroy(HealthBarInstance.gameObject);
            }

            deathFx.transform.gameObject.SetActive(true);
            // deathFx is unparented so it is no longer tied to the boss object.
            deathFx.transform.parent = null;

            if (AtkCore != null)
            {
                Destroy(AtkCore.transform.gameObject);
            }

            // Big shake on death
            shake_time = 9999f;
            CameraScript.shakeScreen(110f, 20, 0, 30f);

            dead = true;
        }
    }

    public string getString()
    {
        // msg is a string key, resolved through MainScr.GetString each time a blocked hit is
        // shown.
        return MainScr.GetString(msg);
    }

    protected override void OnTriggerStay(Collider other)
    {
        PlayerDamage pd = other.GetComponent<PlayerDamage>();
        if (pd != null && !InstancesHit.Contains(other.gameObject))
        {
            // While blocked, a hit shows the msg text at EffectOffset and plays sfx[2]. The
            // hitbox, its parent and its children are passed to AddHit, and the base damage
            // handler is not called.
            if (blockHit)
            {

                MainScr.GameHUDObj.GetComponent<HUDMain>().CreateEnemyDamageFX(getString(), gameObject, transform.position + EffectOffset);
 
                MainScr.audioHandler.PlayOneShot(source, sfx[2], AudioHandler.AudioType.SFX, false, true, 0f);

                if (other.transform.parent != null)
                {
                    // If this GameObject has a parent, make an FX around it
                    AddHit(other.transform.parent.gameObject);
                }

                // If this GameObject has a direct FX component, make an FX around it
                AddHit(other.transform.gameObject);

                for (int i = 0; i < other.transform.childCount; i++)
                {
                    if (other.transform.GetChild(i).gameObject != null)
                    {
                        AddHit(other.transform.GetChild(i).gameObject);
                    }
                }

                CleanUpHits();
            } else
            {
                base.OnTriggerStay(other);
            }
        }
    }

}
