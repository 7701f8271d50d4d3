/*
 * Drives a slow slug enemy built on CommonEnemy. In attack range with step above zero, it runs a
 * timed attack counted in step2: it shows a warning, faces the player and records the player's
 * position. It then plays a close attack with a parented damage object. At the inspector threshold
 * vomitStep it fires a slime projectile aimed at the recorded position. Hurt cancels the attack,
 * and the end of the attack animation closes it with step -30. When hp drops to zero or below, it
 * spawns prefab3 above itself.
 */
using UnityEngine;

public class SlugBehaviour : CommonEnemy
{
    [Header("Slug Stuff")]
    public float step2;
    public float vomitStep;
    /// <summary>
    /// Snapshot of the player's position; the slime projectile is given this snapshot, not where
    /// the player stands when it fires.
    /// </summary>
    Vector3 playerPos;
    public AudioClip sfx;
    public GameObject attackSpawnObj;
    public GameObject attack_obj_prefab;
    public GameObject attack_obj_prefab2;
    public GameObject attack_obj_prefab3;
    GameObject attack_obj_instance;
    GameObject attack_obj_instance2;
    GameObject attack_obj_instance3;
    Animator anim;

    Vector3 init_forward;
    bool step_check1;
    bool step_check2;
    bool step_check3;
    bool step_check4;

    protected override void Awake()
    {
        base.Awake();
        anim = GetComponent<Animator>();
        init_forward = transform.forward;
        anim.SetInteger("animID", 1);
        anim.Play("Idle", -1, 0);
    }

    private void AnimationEnd()
    {
        if (anim.GetInteger("animID") == 4)
        {
            anim.Play("Idle", -1, 0);
            anim.SetInteger("animID", 1);
        }
        else if (anim.GetInteger("animID") == 5)
        {
            // FixedUpdate has no step2 timeout, so apart from hurt this is where an attack ends.
            // step -30 puts step below the step > 0 gate.
            anim.Play("Idle", -1, 0);
            anim.SetInteger("animID", 1);

            ResetChecks();
            step = -30;
            step2 = 0;
            step2up = false;
            attacking = false;
        }
    }

    protected override void SetHurtAnimation()
    {
        anim.SetInteger("animID", 4);
        anim.Play("Hurt", -1, 0);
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

    protected override void WalkTowardsPlayer()
    {
        // Walking only sets velocity; unlike the other enemies, no run animation is started.
        float WalkSpeed = 0.85f;
        velocity = new Vector3(facingDirection.x * WalkSpeed, velocity.y, 0);
    }

    void ResetChecks()
    {
        step_check1 = false;
        step_check2 = false;
        step_check3 = false;
        step_check4 = false;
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
            // The null check on attack_obj_instance3 keeps the death spawn from repeating while
            // that object still exists.
            if (hp <= 0 && attack_obj_instance3 == null)
            {
                attack_obj_instance3 = Instantiate(attack_obj_prefab3);
                attack_obj_instance3.transform.position = new Vector3(transform.position.x, transform.position.y+0.5f, transform.position.z);
            }

			FollowPlayer ();

			if (hurt) {
				step2 = 0;
				step2up = false;
				ResetChecks ();
				if (WarningFxInstance != null) {
					Destroy(WarningFxInstance.gameObject);
				}
				if (attack_obj_instance != null) {
					Destroy(attack_obj_instance.gameObject);
				}
			}

			if(attack_range && step > 0){
				step2up = true;
			}

			if(step2up){
				// Advances by 60 times the elapsed seconds, about one per sixtieth of a second.
				step2 += 60*Time.deltaTime;

				if (step2 > 5f && !step_check3) {
					WarningFxInstance = Instantiate (WarningFxPrefab);
					WarningFxInstance.transform.position = new Vector3 (transform.position.x, transform.position.y + 1, transform.position.z);
					anim.Play ("Idle", -1, 0);
					anim.SetInteger ("animID", 1);

					velocity = new Vector3 (0, 0, 0);
					attacking = true;

					step_check3 = true;
				}

				if (step2 > 5f && step2 < 15f) {
					FacePlayer ();
                    // playerPos keeps the last position read in this window, taken near step2 of
                    // 15.
                    playerPos = MainScr.PlayerObj.transform.position;
				}

				if (step2 > 65 && !step_check2) {
					anim.Play ("Attack", -1, 0);
					anim.SetInteger ("animID", 5);
					attack_obj_instance = Instantiate (attack_obj_prefab);
					attack_obj_instance.transform.position = transform.position;
					attack_obj_instance.transform.SetParent (transform, true);
					attack_obj_instance.transform.rotation = Quaternion.Euler (0, 90 * facingDirection.x, 0);
					attack_obj_instance.GetComponent<EnemyDamage> ().enemy = GetComponent<CommonEnemy> ();
					// Unlike the other attacks here, AttackDmg is not scaled by attack_multiplier
					// for this object.
					step_check2 = true;
				}

				if (step2 > 188 && !step_check1) {
					step_check1 = true;
				}

                // vomitStep comes from the inspector; it must be reached before hurt or the attack
                // animation's end resets step2, or no slime fires that cycle.
                if (step2 > vomitStep && !step_check4)
                {
                    MainScr.audioHandler.PlayOneShot(GetComponent<AudioSource>(), sfx, AudioHandler.AudioType.SFX);
                    attack_obj_instance2 = Instantiate(attack_obj_prefab2);
                    // The projectile gets the snapshot first, then is placed at attackSpawnObj and
                    // turned toward the facing side.
                    attack_obj_instance2.GetComponent<SlugSlimeAttack>().playerPos = playerPos;
                    attack_obj_instance2.transform.position = attackSpawnObj.transform.position;
                    attack_obj_instance2.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);

                    step_check4 = true;
                }
                
            }
        }
        else
        {
            velocity = new Vector3(0, 0, 0);
        }
    }
}
