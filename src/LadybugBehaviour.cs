/*
 * Drives a hovering enemy that drifts toward a point above the player while alert, or above its
 * spawn point otherwise, and runs a timed charge-and-explode attack. FixedUpdate is the hub: it
 * may drop poison trail objects, calls Movement only while the enemy is neither attacking nor
 * hurt, cancels an attack in progress on hurt, and advances the attack timeline in step2. Each
 * attack stage is guarded by a step_check flag, so each effect fires once per cycle until
 * ResetChecks clears the flags.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class LadybugBehaviour : CommonEnemy
{

	[Header("--LADYBUG--")]
	public bool alwaysAlert = true;
	public bool poisonVariant;
	public bool bat;
	public bool usesExplosionAttack = true;
	public ParticleSystem ChargeFX;
	public float hoverdist = 0.5f;
	public GameObject poisonTrail;
	GameObject poisonTrailInstance;
	public SpriteRenderer batSpr;
	public float step2;
	public float step3;
	public float attackStep;
	public GameObject attack_obj_prefab;

	/// <summary>
	/// Per-tick acceleration and speed cap used by Movement; the Vector3 literals lose their z when
	/// stored as Vector2.
	/// </summary>
	public Vector2 moment = new Vector3(0.002f,0.001f);
	public Vector2 maxspeed = new Vector3(0.05f,0.01f);

	public AudioClip[] sfx;

	private Animator anim;
	private GameObject attack_obj_instance;
	private Vector3 init_forward;
	private bool step_check1;
	private bool step_check2;
	private bool step_check3;
	private bool step_check4;
	private bool step_check5;
	private bool step_check6;
	bool alertSound;
  /// <summary>
  /// Spawn position captured in Awake, used as the hover target while not alert.
  /// </summary>
  Vector3 initPos;


	protected override void Awake() {
		base.Awake();
		anim = GetComponent<Animator>();
		init_forward = transform.forward;
    initPos = transform.position;

		anim.SetInteger("animID", 1);
		anim.Play("Idle", -1, 0f);
    FacePlayer();
	}

	void Start() {
    FacePlayer();
    if (alwaysAlert) alert = true;
	}

	void AnimationEnd() {
		anim.SetInteger("animID", 1);
		ResetChecks();
		// A negative step stops the attack trigger in FixedUpdate, which needs step > 0, from
		// starting a new attack at once.
		step = -30;
		step2 = 0f;
		step2up = false;
		attacking = false;
	}

	protected override void SetHurtAnimation() {
		anim.SetInteger("animID", 4);
		anim.Play("Hurt", -1, 0f);
	}

	void SetStandardFace() {
		hurt = false;
	}

	void SetHurtFace() {
    ResetChecks();
	}

	void SetAttackFace() {
	}

	void ResetChecks() {
		step_check1 = false;
		step_check2 = false;
		step_check3 = false;
		step_check4 = false;
		step_check5 = false;
		step_check6 = false;
	}

  Vector2 speed;
  float xx;
  float yy;

	void Movement() {

    // Jitter of roughly -0.15 to 0.15, added to both target axes so the hover wobbles instead of
    // settling.
    float r = UnityEngine.Random.Range(0f, 0.15f) - UnityEngine.Random.Range(0f, 0.15f);

    if (!alert) {
      xx = initPos.x;
      yy = initPos.y;
    } else {
      FacePlayer();
      xx = MainScr.PlayerObj.transform.position.x;
      yy = MainScr.PlayerObj.transform.position.y;
    }

    //UP
    if ((yy+r+hoverdist) > transform.position.y && (speed.y + moment.y) < maxspeed.y)
      speed.y += moment.y;
    //DOWN
    if ((yy+r+hoverdist) < transform.position.y && (speed.y - moment.y) > -maxspeed.y)
      speed.y -= moment.y;
    //RIGHT
    if ((xx+r) > transform.position.x && (speed.x + moment.x) < maxspeed.x)
      speed.x += moment.x;
    //LEFT
    if ((xx+r) < transform.position.x && (speed.x - moment.x) > -maxspeed.x)
      speed.x -= moment.x;

    // Each axis gains moment only if the new speed stays inside ±maxspeed, so with moment.y 0.001
    // and maxspeed.y 0.01 vertical speed climbs from 0 and stops near 0.009. The position moves by
    // speed once per FixedUpdate, not scaled by deltaTime, and hoverdist lifts the vertical target
    // above the followed point.
    transform.position = new Vector3( (transform.position.x+speed.x), (transform.position.y+speed.y), transform.position.z);

		if (bat) {
			if (facingDirection.x == 1) batSpr.flipX = true;
			else batSpr.flipX = false;
		}

	}

	protected override void Update ()
	{
		base.Update ();
	}

	protected override void FixedUpdate ()
	{
		base.FixedUpdate ();

		if (!MainScr.isGlobalPaused ()) {

			if (poisonVariant) {
        if (alert && !attacking && !hurt) {
          // step3 counts in 60-per-second units, so while chasing a trail drops about every
          // quarter second.
          step3 += 60f * Time.deltaTime;
        }
				if (step3 > 15f) {
					poisonTrailInstance = (GameObject)Instantiate (poisonTrail);
					// The trail sits 0.51 above the enemy and 2 units further along z.
					poisonTrailInstance.transform.position = new Vector3 (transform.position.x, transform.position.y + 0.51f, transform.position.z + 2f);
					step3 = 0f;
				}
			}

			if (!attacking && !hurt) {
				Movement ();
			}

			// Being hurt cancels the attack: flags and timer clear, charge particles stop
			// emitting, and any warning or explosion object is destroyed.
			if (hurt) {
				ResetChecks ();
				step2 = 0f;
				step2up = false;
        ChargeFX.Stop (true, ParticleSystemStopBehavior.StopEmitting) ;
				if (WarningFxInstance != null)
					Destroy (WarningFxInstance.gameObject);
				if (attack_obj_instance != null)
					Destroy (attack_obj_instance.gameObject);
			}



			//ATTACK STEPS
      if (usesExplosionAttack) {

  			// The negative step set after an attack blocks a new one until step is positive again.
  			if ((attack_range) && step > 0f) {
  				step2up = true;
  			}

  			if (step2up) {
  				step2 += 60f * Time.deltaTime;

  				//ATTACK PLAYER WARNING: ENEMY FACE IS LOCKED
  				if (step2 > 5f && step2 < 20f) {
  					FacePlayer ();
  				}

  				if (step2 > 5f && step_check1 == false) {
						ChargeFX.Play ();
            // sfx[0] is used for the charge and sfx[1] for the blast, so the array needs at least
            // two clips.
            MainScr.audioHandler.PlayOneShot(source, sfx[0], AudioHandler.AudioType.SFX, false, true, 0f);
  					attacking = true;
  					step_check1 = true;
  				}
  				// Worked case with attackStep 90: charge starts past 5, shaking runs until 80, the
  				// warning appears past 60, the blast spawns past 90 and the cycle resets past 150.
  				if (step2 > 5f && step2 < attackStep - 10f) {
  					CameraScript.shakeScreen (3f, 40f, 0,30f);
  				}
  				if (step2 > attackStep - 30f && step_check2 == false) {
  					WarningFxInstance = (GameObject)Instantiate (WarningFxPrefab);
  					WarningFxInstance.transform.position = 
  						new Vector3 (transform.position.x, transform.position.y + 1f, transform.position.z);
  					step_check2 = true;
  				}
  				if (step2 > attackStep && step_check3 == false) {
  					Vector3 attackPos = new Vector3 (transform.position.x, transform.position.y + 1f, transform.position.z);
            if (forceZDepth)
              attackPos.z = zDepth;
            
            MainScr.audioHandler.PlayOneShot(source, sfx[1], AudioHandler.AudioType.SFX, false, true, 0f);
						CameraScript.shakeScreen (55, 4, 0, 30f);
            attack_obj_instance = (GameObject)Instantiate (attack_obj_prefab);
            // The explosion is left unparented, so it stays where it spawned while the enemy keeps
            // moving; its EnemyDamage is pointed back at this enemy.
            attack_obj_instance.transform.parent = null;
            attack_obj_instance.transform.position = attackPos;
  					attack_obj_instance.GetComponent<EnemyDamage> ().enemy = GetComponent<CommonEnemy> ();
  					step_check3 = true;
  				}
  				if (step2 > attackStep + 60f && step_check4 == false) {
  					step_check4 = true;
  					ResetChecks ();
  					// Same reset as AnimationEnd but with a longer negative step.
  					step = -60f;
  					step2 = 0f;
  					step2up = false;
  					attacking = false;
  				}
  			}
      }
		}
	}
}
