/*
 * Controls a ground enemy that patrols or stands still until alerted, then follows the player and
 * performs a telegraphed slash. FixedUpdate counts AIBuffer down and clears actionCheck at zero;
 * PatternPatrol reads actionCheck to choose between walking and standing idle. The attack runs off
 * step2 through one-shot stages guarded by step_check flags, and AnimationEnd, on the slash
 * animation (animID 5), resets the attack state. Getting hurt wipes the timer and destroys any
 * spawned warning or hitbox.
 */
using UnityEngine;
using UnityEngine.UI;

public class LamparinaBehavior : CommonEnemy
{

	[Header("Lamparina Stuff")]
	public bool Stationary;
	public GameObject[] PatrolPoints;
	private int CurrentPatrolPoint;
	public float AIBuffer;
	public bool actionCheck;
	public float pauseTime = 60f;
	public GameObject FaceInstance;
	public GameObject WeaponInstance;

	private Animator anim;

	private GameObject attack_obj_instance;
	public GameObject attack_obj_prefab;
	private Vector3 init_forward;
	private bool step_check1;
	private bool step_check2;
	private bool step_check3;
	private bool step_check4;
	public float step2;

	protected override void Awake() {
		base.Awake();
		anim = GetComponent<Animator>();
		init_forward = transform.forward;

		anim.SetInteger("animID", 1);
		anim.Play("PatrolIdle (1)", -1, 0f);
	}


	protected override void SetHurtAnimation() {
		// AltHurtAnim set plays "Hurt (4)", otherwise "HurtAlt".
		if (AltHurtAnim)
			anim.Play("Hurt (4)", -1, 0f);
		else
			anim.Play("HurtAlt", -1, 0f);
	}

	void AnimationEnd() {
		// animID 4 returns to patrol idle; animID 5, set by the slash, ends the attack and sets
		// step to -50 so the next attack waits until step turns positive.
		if (anim.GetInteger ("animID") == 4) {
			anim.Play ("PatrolIdle (1)", -1, 0f);
			anim.SetInteger ("animID", 1);
		} else if (anim.GetInteger ("animID") == 5) {
			anim.Play ("CombatIdle (2)", -1, 0f);
			anim.SetInteger ("animID", 2);
			ResetAlert ();
			ResetChecks ();
			step = -50;
			step2 = 0f;
			step2up = false;
			attacking = false;
		}
	}

	void SetStandardFace() {
		FaceInstance.GetComponent<TextureSwap> ().Swap (0);
		hurt = false;
	}

	void SetHurtFace() {
    ResetChecks();
		FaceInstance.GetComponent<TextureSwap> ().Swap (1);
	}

	void SetAttackFace() {
	}

	void ResetChecks() {
		step_check1 = false;
		step_check2 = false;
		step_check3 = false;
		step_check4 = false;
	}

	protected override void WalkTowardsPlayer() {
		if (!anim.GetCurrentAnimatorStateInfo (0).IsName ("Run (3)"))
			anim.Play ("Run (3)", -1, 0f);
		anim.SetInteger ("animID", 3);

		float speed = 2.5f;
		float range = 200f;

		// Vertical velocity is kept; horizontal speed is 2.5 in the facing direction, against 1.1
		// on patrol.
		velocity = new Vector3(facingDirection.x * speed, velocity.y, 0);
	}

	void PatternPatrol() {
		float speed = 1.1f;
		float range = 200f;

		// actionCheck false means walk; true means stand still with patrol or combat idle chosen
		// by alert. Animations restart only when animID differs, so they are not reset every tick.
		if (!actionCheck) {
			if (anim.GetInteger ("animID") != 3) {
				anim.Play ("Run (3)", -1, 0f);
				anim.SetInteger ("animID", 3);
			}
			velocity = new Vector3 (facingDirection.x * speed, velocity.y, 0);
		} else {
			velocity = new Vector3 (0, 0, 0);
			if (!alert) {
				if (anim.GetInteger ("animID") != 1) {
					anim.Play ("PatrolIdle (1)", -1, 0f);
					anim.SetInteger ("animID", 1);
				}
			} else {
				if (anim.GetInteger ("animID") != 2) {
					anim.Play ("CombatIdle (2)", -1, 0f);
					anim.SetInteger ("animID", 2);
				}
			}
		}
	}

	protected override void Update ()
	{
		base.Update ();
	}

	protected override void FixedUpdate ()
	{
		base.FixedUpdate ();
		// With attackStep 40 the stages land at step2 past 5 (stop and idle), 5 to 15 (face
		// player), past 15 (warning) and past 25 (slash).
		float attackStep = 40f;

		if (!MainScr.isGlobalPaused ()) {


			// AIBuffer drains in 60-per-second units; at or below zero it is clamped to 0 and
			// actionCheck cleared, which resumes patrol walking.
			if (AIBuffer > 0f) AIBuffer -= 60f * Time.deltaTime;
			else if (AIBuffer <= 0f) {
				AIBuffer = 0;
				actionCheck = false;
			}
			if (!alert && !Stationary)
				PatternPatrol ();

			FollowPlayer();

			// Hurt cancels the attack: timer, flags and attack_range clear and any warning or
			// hitbox object is destroyed.
			if (hurt) {
				step2 = 0f;
				step2up = false;
        attack_range = false;
				ResetChecks ();
				if (WarningFxInstance != null)
					Destroy (WarningFxInstance.gameObject);
				if (attack_obj_instance != null)
					Destroy (attack_obj_instance.gameObject);
			}

			//ATTACK STEPS
			if ((attack_range) && step > 0f && !hurt) {
				step2up = true;
			}
			if (step2up && !hurt) {
				step2 += 60f * Time.deltaTime;

				if (step2 > 5f && step_check3 == false) {
					anim.Play ("PatrolIdle (1)", -1, 0f);
					anim.SetInteger ("animID", 1);
					velocity = new Vector3 (0, 0, 0);
					step_check3 = true;
				}

				if (step2 > 5f && step2 < 15f) {
					FacePlayer ();
				}
				if (step2 > 55f - attackStep && step_check4 == false) {
					WarningFxInstance = (GameObject)Instantiate (WarningFxPrefab);
					WarningFxInstance.transform.position =
						new Vector3 (transform.position.x, transform.position.y + 1f, transform.position.z);
					step_check4 = true;
				}
				if (step2 > 65f - attackStep && step_check2 == false) {
					attacking = true;
					anim.Play ("Slash (5)", -1, 0f);
					anim.SetInteger ("animID", 5);
					attack_obj_instance = (GameObject)Instantiate (attack_obj_prefab);
					attack_obj_instance.transform.position = transform.position;
					// Parented with world position kept so the hitbox moves with the enemy; its y
					// rotation of ±90 follows facingDirection.x.
					attack_obj_instance.transform.SetParent (transform, true);
					attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90f * facingDirection.x, 0);
					attack_obj_instance.GetComponent<EnemyDamage> ().enemy 
					= GetComponent<CommonEnemy> ();

          var edmg = attack_obj_instance.GetComponent<EnemyDamage>();
          edmg.enemy = GetComponent<CommonEnemy> ();
          // Damage is scaled on this instance by attack_multiplier, leaving the prefab unchanged.
          edmg.AttackDmg *= attack_multiplier;

					step_check2 = true;
				}
			}
		} else {
			// While globally paused the enemy is held still.
			velocity = new Vector3 (0, 0, 0);
		}
	}
}
