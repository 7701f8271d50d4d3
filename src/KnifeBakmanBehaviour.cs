/*
 * Drives a melee enemy on CommonEnemy's fixed-step loop. It follows the player, and when in attack
 * range with the inherited step above 0 it runs a timed strike on step2. At step2 5, it stops,
 * goes idle and shows a warning; between 5 and 7, it turns to the player; past 8, it plays the
 * melee animation and spawns a parented damage object. AnimationEnd for animID 5 clears the flags
 * and step2 and sets step to -30, holding off the next strike. Hurt cancels the strike and removes
 * the warning and the attack object.
 */
using UnityEngine;

public class KnifeBakmanBehaviour : CommonEnemy {
	[Header("Knife Bakman Stuff")]
	public GameObject FaceInstance;
	public GameObject WeaponInstance;
	public Animator anim;
	private GameObject attack_obj_instance;
	public GameObject attack_obj_prefab;
	private Vector3 init_forward;
	private bool step_check1;
	private bool step_check2;
	private bool step_check3;
	public float step2;
	/// <summary>
	/// When set, the enemy starts in the Praying animation and SetHurtAnimation plays nothing.
	/// </summary>
	public bool Praying;

	protected override void Awake() {
		base.Awake();
		anim = GetComponent<Animator>();
		init_forward = transform.forward;
		anim.SetInteger("animID", 1);
		if (!Praying) {
			anim.Play("Bakman Idle (1)", -1, 0f);	
		} else {
			anim.Play("Praying", -1, 0f);
		}
	}

	/// <summary>
	/// Acts only on animID 4 or 5. Ending 5 puts step at -30, so attack range alone cannot restart
	/// a strike until step climbs back above 0.
	/// </summary>
	private void AnimationEnd() {
		if (anim.GetInteger("animID") == 4) {

			attacking = false;
			anim.Play("Bakman Idle (1)", -1, 0f);
			anim.SetInteger("animID", 1);

		} else if (anim.GetInteger("animID") == 5) {//attack2

			anim.Play("Bakman Idle (1)", -1, 0f);
			anim.SetInteger("animID", 1);
			ResetChecks();
			step = -30f;
			step2 = 0;
			step2up = false;
			attacking = false;

		}
	}

	protected override void SetHurtAnimation() {
		if (!Praying) {
			if (AltHurtAnim) {
				anim.Play("Bakman Hurt (4)", -1, 0f);
			} else {
				anim.Play("HurtAlt", -1, 0f);
			}
		}
	}

	private void SetStandardFace() {
		FaceInstance.GetComponent<TextureSwap>().Swap(0);//0 -> normal
		hurt = false;
	}

	private void SetHurtFace() {
		ResetChecks();
		FaceInstance.GetComponent<TextureSwap>().Swap(1);
	}

	private void SetAttackFace() {
	}

	protected override void WalkTowardsPlayer() {
		if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Bakman Run (3)")) {
			anim.Play("Bakman Run (3)", -1, 0f);
		}
		anim.SetInteger("animID", 3);
		float maxSpeed = 5f;
		float acceleration = 200f;
		// Speed is set directly to 5 along facingDirection.x and vertical velocity is kept; animID
		// 3 is set on every call, even if the run clip is already playing.
		velocity = new Vector3(facingDirection.x * maxSpeed, velocity.y, 0f);
	}

	private void ResetChecks() {
		step_check1 = false;
		step_check2 = false;
		step_check3 = false;
	}

	protected override void Update() {
		base.Update();
	}

	protected override void FixedUpdate() {
		base.FixedUpdate();

		if (!MainScr.isGlobalPaused()) {

			// pathfinding related
			FollowPlayer();

			// Hurt cancels a strike in progress; step2up stays false until attack range with step
			// above 0 sets it again.
			if (hurt) {
				attacking = false;
				ResetChecks();
				step2 = 0f;
				step2up = false;
				if (WarningFxInstance != null) {
					Destroy(WarningFxInstance.gameObject);
				}
				if (attack_obj_instance != null) {
					Destroy(attack_obj_instance.gameObject);
				}
			}

			if (attack_range && step > 0f && !hurt) {
				step2up = true;
			}

			if (step2up && !hurt) {
				// step2 grows 60 per second, so the warning comes after about 5 ticks and the hit
				// after 8.
				step2 += 60 * Time.deltaTime;
				// warning
				if (step2 > 5f && !step_check3) {
					WarningFxInstance = Instantiate(WarningFxPrefab);
					WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y+1, transform.position.z);
					anim.Play("Bakman Idle (1)", -1, 0f);
					anim.SetInteger("animID", 1);
					velocity = new Vector3(0f, 0f, 0f);
					attacking = false;
					step_check3 = true;
				}

				// attack motion
				if (step2 > 5f && step2 < 7f) {
					FacePlayer();
				}
				if (step2 > 8f && !step_check2) {
					attacking = true;
					anim.Play("Bakman Melee (5)", -1, 0f);
					anim.SetInteger("animID", 5);
					attack_obj_instance = Instantiate(attack_obj_prefab) as GameObject;
					attack_obj_instance.transform.position = transform.position;
					attack_obj_instance.transform.SetParent(transform, true);
					// The hitbox is turned 90 degrees about y times facingDirection.x, for example
					// -90 when facing left.
					attack_obj_instance.transform.rotation = Quaternion.Euler(0f, 90f*facingDirection.x, 0f);
					EnemyDamage enmage = attack_obj_instance.GetComponent<EnemyDamage>();
					enmage.enemy = GetComponent<CommonEnemy>();
					// Only the fresh instance's damage is multiplied, so the prefab's value is
					// left unchanged.
					enmage.AttackDmg = enmage.AttackDmg*attack_multiplier;
					float tmp_facing = facingDirection.x;
					Vector3 tmp_rot = attack_obj_instance.transform.GetChild(0).transform.localRotation.eulerAngles;
					// eulerAngles are 0..360, so Sign is 1 and the child's x tilt is mirrored with the
					// facing; for example x = 30 while facing -1 becomes -30.
					tmp_rot.x = tmp_rot.x * Mathf.Sign(tmp_rot.x) * tmp_facing;
					attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler(tmp_rot);
					step_check2 = true;
				}
			}

		} else {
			// While the game is globally paused, the enemy is held still every tick.
			velocity = new Vector3(0f, 0f, 0f);
		}
	}
}
