/*
 * Runs the boss's companion jellyfish. While active, FixedUpdate advances step and makes the
 * model's scale wobble. The current pattern fires one attack at step 5 and ends at step 85,
 * rewinding step to a negative delay and switching to the other pattern. The human boss turns it
 * on, and on death turns it off, zeroes step and destroys its latest attack.
 */
using UnityEngine;

public class SaoraJellyfishBehaviour : MonoBehaviour {

    [Header("Boss Behaviour")]
    public CommonEnemy enemy;

    public bool active;
    public float step;

    public GameObject model;
    public GameObject attack_obj_instance;
    public GameObject[] attack_obj_prefab;

    public GameObject WarningFxPrefab, WarningFxInstance;

    private bool[] step_checks;

    public int pattern = 1;

    private Platformer3D p3d;
    private GameObject main;

    public Vector3[] laserPos;

    /// <summary>
    /// Target scale for the wobble; the negative y flips the model vertically.
    /// </summary>
    private Vector3 meshSize = new Vector3(0.5f, -0.5f, 1f);

    public float animstep;

    public void Awake() {
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
        main = MainScr.MainObj;

        step_checks = new bool[32];
        ResetChecks();
    }

    private void ResetChecks()
    {
        for (int i = 0; i < step_checks.Length; i++)
        {
            step_checks[i] = false;
        }
    }

    /// <summary>
    /// Range(1, 3) gives 1 or 2, and a repeat of the current pattern recurses, so the patterns
    /// strictly alternate 1, 2, 1, 2.
    /// </summary>
    private void RNG()
    {
        int temp = pattern;

        int temp2 = UnityEngine.Random.Range(1, 3);
        if (temp2 == 1)
        {
            pattern = 1;
        }
        else if (temp2 == 2)
        {
            pattern = 2;
        }

        if (temp == pattern)
        {
            RNG();
        }
    }

    /// <summary>
    /// Only the latest attack object is referenced here; the warning effect is not removed.
    /// </summary>
    public void DestroyAllAttackInstances()
    {
        if (attack_obj_instance != null)
        {
            Destroy(attack_obj_instance.transform.gameObject);
        }
    }

    /// <summary>
    /// Spawns prefab 0 parented to the jellyfish, so it travels with it. The rewind to -180 leaves
    /// 185 steps before the next attack.
    /// </summary>
    private void Pattern01()
    {
        if (step > 5f && !step_checks[0])
        {
            WarningFxInstance = Instantiate(WarningFxPrefab);
            WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y - 3f, transform.position.z);
            attack_obj_instance = Instantiate(attack_obj_prefab[0]);
            attack_obj_instance.transform.position = transform.position;
            attack_obj_instance.transform.SetParent(transform, true);
            step_checks[0] = true;
        }

        if (step > 85f)
        {
            step = -180f;
            RNG();
            ResetChecks();
        }
    }

    /// <summary>
    /// Spawns prefab 1 unparented, 12 units below, and links its damage to enemy. The rewind to
    /// -360 gives a 365-step pause.
    /// </summary>
    private void Pattern02()
    {
        if (step > 5f && !step_checks[0])
        {
            WarningFxInstance = Instantiate(WarningFxPrefab);
            WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y - 3f, transform.position.z);
            attack_obj_instance = Instantiate(attack_obj_prefab[1]);
            attack_obj_instance.transform.position = new Vector3(transform.position.x, transform.position.y - 12f, transform.position.z);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = enemy;
            step_checks[0] = true;
        }

        if (step > 85f)
        {
            step = -360f;
            RNG();
            ResetChecks();
        }
    }

    public void FixedUpdate() {
        if (!MainScr.isGlobalPaused()) {

            // While inactive, step does not advance, so from 0 no threshold is reached even though
            // the pattern methods still run each tick.
            if (active) {
                step += 60f*Time.deltaTime;
                animstep += 60f*Time.deltaTime;
                // About once a second, picks a new scale between 0.475 and 0.5 that the model then
                // eases toward.
                if (animstep > 60f) {
                    float temp = UnityEngine.Random.Range(0.475f, 0.5f);
                    meshSize = new Vector3(temp, -temp, 1f);
                    animstep = 0f;
                }
                model.transform.localScale = Vector3.Lerp(model.transform.localScale, meshSize, 0.59999996f*Time.deltaTime);
            }

            if (pattern == 1)
            {
                Pattern01();
            }
            else if (pattern == 2)
            {
                Pattern02();
            }
        }
    }
}
