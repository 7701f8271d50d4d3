/*
 * Times an enemy attack hitbox with a frame counter, step, that grows by 60 × deltaTime each
 * unpaused physics step unless alwaysActive is set. Between first_active_frame and
 * last_active_frame it becomes active and spawns a one-shot sound on entry. Past last_active_frame
 * it deactivates and turns off its BoxCollider. Past last_melee_frame + 1, at hp 0 or below, or
 * when the enemy dies, it destroys itself. Once step passes moveFrame, it pushes the enemy along
 * its facing direction.
 */
using UnityEngine;

public class EnemyDamage : MonoBehaviour
{
    [Header("--------------")]
    public CommonEnemy enemy;
    public bool PassEnemyReferenceToChildren;
    Component[] eds;
    public bool disable;
    public bool active;
    public bool alwaysActive;
    public bool collisionDmg;
    public bool DoesHalfDamage;
    AntiDamageCollision antiDamageCollision;
    public bool antiDmg;

    [Header("--------------")]
    public float step;

    [Header("--------------")]
    public int moveFrame;
    public int move_amt;
    bool move_check;
    public bool dodgeable = true;
    public int first_active_frame;
    public int last_active_frame;
    public int resetEnemyVelFrame = 99999;
    public int slashToAnimate = -1;
    public int last_melee_frame;
    public int AttackDmg;
    public DamageType dmgType;

    public bool DrainPlayerHealth;

    public Vector3 forward;

    [Header("--TRANSFORMS TO ACTIVATE AT SPECIFIC FRAMES--")]
    public GameObject tta;
    public float ttaf;

    public AudioClip SFX;
    public GameObject soundInstance;
    public GameObject soundPrefab;

    public int hp = 1;

    BoxCollider bc;

    void Awake()
    {
        if (transform.parent != null)
        {
            antiDamageCollision = transform.parent.GetComponentInChildren<AntiDamageCollision>();
        }
        antiDmg = false;
        bc = GetComponent<BoxCollider>();
    }

    // Use this for initialization
    void Start()
    {
        // GetComponentsInChildren with true includes inactive children and this component itself,
        // so every nested hitbox shares one enemy.
        if (PassEnemyReferenceToChildren)
        {
            // find all of the other EnemyDamage components in the children of this transform
            eds = GetComponentsInChildren<EnemyDamage>(true);

            // give their enemy variable the reference of this one
            foreach (EnemyDamage ed in eds)
            {
                ed.enemy = enemy;
            }
        }
    }

    void OnDestroy()
    {
        active = false;
    }

    public void DisableDamage()
    {
        // Setting disable blocks later activation and the tta object, as well as turning off the
        // collider now.
        disable = true;
        active = false;
        bc.enabled = false;
    }
	
	
	void FixedUpdate()
    {
        if (antiDamageCollision != null)
        {
            antiDmg = antiDamageCollision.active;
        }

        // Checked before the pause test, so it can fire while paused; move_check limits the push
        // to once, e.g. move_amt 5 facing -1 sets velocity.x to -5.
        if (step > moveFrame && !move_check)
        {
            if (enemy != null)
            {
                enemy.velocity.x = (move_amt * enemy.facingDirection.x);
            }
            move_check = true;
        }

        if (enemy != null && enemy.dead)
        {
            Destroy(gameObject);
        }

        if (!alwaysActive && !MainScr.isGlobalPaused())
        {
            // Converts time to 60 fps frames: at a 0.02 s step, step rises by 1.2 per call.
            step += 1 * Time.deltaTime * 60f;

            if (step > ttaf && !disable && tta != null)
            {
                tta.transform.gameObject.SetActive(true);
            }

            // The !active test means the sound spawns only on the first step inside the window.
            if (step >= first_active_frame && step <= last_active_frame && !active && !disable)
            {
                if (soundPrefab != null)
                {
                    soundInstance = Instantiate(soundPrefab);
                    soundInstance.transform.position = transform.position;
                    MainScr.audioHandler.PlayOneShot(soundInstance.GetComponent<AudioSource>(), SFX, AudioHandler.AudioType.SFX, false, true, 0);
                }
                active = true;
            }
            else if (step > last_active_frame)
            {
                active = false;
                bc.enabled = false;
            }

            if (step > resetEnemyVelFrame && active && enemy != null)
            {
                // velocity.x moves toward 0 by at most 60 per second; the 99999 default keeps this
                // off in practice.
                enemy.velocity.x = Mathf.MoveTowards(enemy.velocity.x, 0, 60f * Time.deltaTime);
            }

            if (step > last_melee_frame + 1 && !alwaysActive)
            {
                Destroy(gameObject);
            }

            if (hp <= 0)
            {
                Destroy(gameObject);
            }
        }
    }

    public enum DamageType
    {
        Physical,
        Magic
    }
}
