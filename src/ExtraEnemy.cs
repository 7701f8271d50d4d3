/*
 * Decides once at Start whether to spawn an enemy. If so, it spawns the enemy at its own position,
 * applies facing, alert state and the inspector multipliers, and optionally attaches an aura. It
 * then detaches the enemy and destroys itself. Each condition that holds sets spawn and none
 * clears it, so a spawn already ticked in the inspector always spawns. If spawn ends false, the
 * spawner stays in the scene.
 */
using UnityEngine;

public class ExtraEnemy : MonoBehaviour {

    [Header("General settings")]
    public bool spawn;
    public GameObject EnemyPrefab;
    public bool EnemyAlert;

    [Header("Spawn Conditions")]
    public bool SpawnAlways;
    public bool SpawnOnNGPlus;
    public bool SpawnIfFlagIsTrue;
    public int eventFlagForSpawning;
    public bool SpawnBasedOnChance;
    public int Chance;
    public bool RedSkelly;

    [Header("Misc. (ignore in doubt)")]
    public GameObject BlueAuraPrefab;
    [Header("IGNORE")]
    public int EnemyFacing = -1;
    GameObject EnemyInstance;
    GameObject AuraInstance;

    [Header("Combat multipliers (ignore in doubt)")]
    public float hp_multiplier = 1;
    public float defense_multiplier = 1;
    public float stun_multiplier = 1;
    public float money_multiplier = 1;
    public int attack_multiplier = 1;

    // Use this for initialization
    void Start ()
    {

        if (SpawnAlways)
        {
            spawn = true;
        }

        if (SpawnOnNGPlus && GameData.current.MomoEvent[100] > 0)
        {
            spawn = true;
        }

        if (SpawnIfFlagIsTrue && GameData.current.MomoEvent[eventFlagForSpawning] == 1)
        {
            spawn = true;
        }

        if (SpawnBasedOnChance)
        {
            // Integer Random.Range excludes the upper bound, so with Chance 4 the roll is 0 to 3
            // and spawns one time in four.
            int s = Random.Range(0, Chance);

            if (s == 0)
            {
                spawn = true;
            }
        }

        // Uses the same Chance for its roll, gated on event flag 102.
        if (RedSkelly && GameData.current.MomoEvent[102] == 1)
        {
            int s = Random.Range(0, Chance);

            if (s == 0)
            {
                spawn = true;
            }
        }

        if (MainScr.debugMode && MainScr.sys_debug == 1)
        {
            spawn = true;
        }

        if (spawn)
        {
            EnemyInstance = Instantiate(EnemyPrefab);
            EnemyInstance.transform.position = this.transform.position;
            EnemyInstance.transform.SetParent(this.transform, true);

            CommonEnemy CE = EnemyInstance.GetComponent<CommonEnemy>();
            CE.facingDirection.x = EnemyFacing;
            CE.alert = EnemyAlert;

            // hp is reset after scaling so the enemy starts full: max_hp 100 with hp_multiplier
            // 1.5 gives 150 for both.
            CE.max_hp = CE.max_hp * hp_multiplier;
            CE.hp = CE.max_hp;
            CE.money = CE.money * money_multiplier;
            CE.max_stun = CE.max_stun * stun_multiplier;
            CE.PhysDefense = CE.PhysDefense * defense_multiplier;
            CE.MagDefense = CE.MagDefense * defense_multiplier;
            CE.attack_multiplier = CE.attack_multiplier * attack_multiplier;

            // Only the first EnemyDamage found in the children is scaled.
            EnemyDamage ed = EnemyInstance.GetComponentInChildren<EnemyDamage>();
            if (ed != null)
            {
                ed.AttackDmg = ed.AttackDmg * attack_multiplier;
            }

            

            if (BlueAuraPrefab != null)
            {
                AuraInstance = Instantiate(BlueAuraPrefab);
                AuraInstance.transform.position = EnemyInstance.transform.position + CE.EffectOffset;

                // Moves the aura 1 unit further along z than the offset point.
                AuraInstance.transform.position = new Vector3(AuraInstance.transform.position.x, AuraInstance.transform.position.y, AuraInstance.transform.position.z + 1f);
                AuraInstance.transform.SetParent(EnemyInstance.transform);
            }

            // Detached before the spawner is destroyed, since destroying a GameObject also
            // destroys its children.
            EnemyInstance.transform.parent = null;

            Destroy(this.gameObject);
        }
    }
}
