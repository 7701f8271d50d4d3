/*
 * Runs a boss core whose role comes from its flags: an attack core shoots on a repeating timer,
 * and a heal core restores part of its own hp on a longer cycle. Both read the inherited step
 * counter and use step_check flags so each stage fires once per cycle, then reset step to 0 to
 * start over. Shots are kept in attack_obj_instance as a wrapping buffer, so OnDestroy can remove
 * any that are still alive when the core goes.
 */
using UnityEngine;
using UnityEngine.PostProcessing;


/////////////////////////////////////////////////////////////////////////////////
//
// Gridelin boss core, one of two cores to lower escape duplicate's hp
//
//////////////////////////////////////////////////////////////////////////////////

public class GridelinCoreBehaviour : CommonEnemy
{
    [HeaderAttribute("--GridelinCoreBehaviour--")]
    public bool HealCore;
    public bool AtkCore;
    public float step2;
    public float attackStep;
    public ParticleSystem[] HealFx;

    public GameObject attack_obj_prefab;
    public GameObject[] attack_obj_instance;
    /// <summary>
    /// Next slot in attack_obj_instance. It wraps from 21 back to 0, so the array needs at least 21
    /// entries.
    /// </summary>
    private int spawnedAttacks;
    public AudioClip[] sfx;

    // Animator for sprite attacks
    private Animator anim;
    private Vector3 init_forward;
    private bool step_check1;
    private bool step_check2;
    private bool step_check3;
    private bool step_check4;
    private bool step_check5;
    private bool step_check6;
    private bool alertSound;
    private Vector3 targetPos;
    private Vector3 finalDir;
    private BoxCollider bc;
    public GameObject ac;
    public GameObject col;

    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();
        anim = GetComponent<Animator>();
        init_forward = transform.forward;

        anim.Play("Idle", -1, 0f);
    }

    protected override void SetHurtAnimation()
    {
    }

    void SetStandardFace()
    {
        hurt = false;
    }

    private void OnDestroy()
    {
        // Removes every shot still referenced when this core is destroyed; a slot already
        // overwritten by a newer shot is no longer tracked.
        for(int i = 0; i < attack_obj_instance.Length; i++)
        {
            if (attack_obj_instance[i] != null)
            {
                Destroy(attack_obj_instance[i].gameObject);
            }
        }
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
            // If injury occurs, undo stepcheck2 if already past it and wiping the subweapons
            if (hurt)
            {
                // step is kept, so stages past their threshold run again on the next tick. For
                // example, a heal core hurt between attackStep and attackStep + 180 heals a second
                // time.
                ResetChecks();

                step2 = 0f;
                step2up = false;

                if (WarningFxInstance != null)
                {
                    Destroy(WarningFxInstance.gameObject);
                }
            }

            // Attack Core
            if (AtkCore)
            {
                // Attack Warning
                if (step > (attackStep - 60) && !step_check3)
                {
                    // The warning appears 60 units before the shot, one unit above the core.
                    WarningFxInstance = Instantiate(WarningFxPrefab);
                    WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z);
                    targetPos = new Vector3(MainScr.PlayerObj.transform.position.x, MainScr.PlayerObj.transform.position.y + 1f, -100);
                    attacking = true;
                    step_check3 = true;
                }

                // Attacks
                if (step > attackStep && !step_check2)
                {
                    // On the tick step passes attackStep, the shot fires and the block below
                    // resets step in the same tick. With attackStep 120, the core warns once step
                    // passes 60, then shoots and restarts once it passes 120.
                    Shoot();
                    attacking = false;
                    step_check2 = true;
                }

                // Pauses movement certain time until ready to kick again (ResetChecks)
                if (step > attackStep)
                {
                    ResetChecks();
                    step = 0;
                }
            }

            // Heal Core
            if (HealCore)
            {
                // Heal FX
                if (step > (attackStep - 180) && !step_check3)
                {
                    // Heal effects start 180 units before the heal lands.
                    for (int i = 0; i < HealFx.Length; i++)
                    {
                        HealFx[i].Play();
                    }
                    step_check3 = true;
                }

                // Attacks
                if (step > attackStep && !step_check2)
                {
                    // Heals 20 percent of max_hp rounded up, clamped to max_hp; with max_hp 47,
                    // that is ceil(9.4) = 10.
                    hp += Mathf.Ceil(max_hp * 20f / 100f);
                    if (hp > max_hp)
                    {
                        hp = max_hp;
                    }

                    // hp2 is set equal to hp before HPDisplay refreshes the display.
                    hp2 = hp;
                    HPDisplay();
                    step_check2 = true;
                }

                // Pauses movement certain time until ready to kick again (ResetChecks)
                if (step > attackStep + 180)
                {
                    // The heal cycle lasts attackStep + 180, so the effects, the heal and a
                    // 180-unit rest repeat in that order.
                    ResetChecks();
                    step = 0;
                }
            }
        }

    }

    private void Shoot()
    {
        // Spawns half a unit above the core, with z set to zDepth when forceZDepth is on.
        Vector3 spawnPos = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
        if (forceZDepth)
        {
            spawnPos.z = zDepth;
        }

        MainScr.audioHandler.PlayOneShot(source, sfx[0], AudioHandler.AudioType.SFX, false, true, 0f);

        attack_obj_instance[spawnedAttacks] = Instantiate(attack_obj_prefab);
        attack_obj_instance[spawnedAttacks].transform.position = spawnPos;
        // Unlike the boss's Shoot, this reads EnemyDamage from the projectile's root object, and
        // its damage is scaled by attack_multiplier.
        EnemyDamage dmg = attack_obj_instance[spawnedAttacks].transform.GetComponent<EnemyDamage>();
        dmg.enemy = GetComponent<CommonEnemy>();
        dmg.AttackDmg = dmg.AttackDmg * attack_multiplier;
        spawnedAttacks++;
        if(spawnedAttacks > 20)
        {
            spawnedAttacks = 0;
        }
    }


}
