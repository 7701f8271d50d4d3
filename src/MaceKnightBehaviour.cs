/*
 * Drives an enemy on CommonEnemy through an alert intro, then a loop of timed attack patterns
 * paced by step and step2 in 60ths of a second. FixedUpdate runs the intro while both intro and
 * alert are set. After that, whenever attack_range is set and step is positive, it advances step2
 * through the pattern chosen by rdm. The patterns are two melee swings that spawn hitbox prefabs,
 * a roar, and a ceiling fall. The step_check flags make each stage fire once, and ResetChecks
 * clears them when a pattern ends or the enemy is hurt.
 */
using System;
using UnityEngine;

public class MaceKnightBehaviour : CommonEnemy
{
	protected override void Awake()
	{
		base.Awake();
		this.anim = base.GetComponent<Animator>();
		this.init_forward = base.transform.forward;
		// With flag 0x57 set, Ceiling is removed on load, and miniboss variants destroy themselves
		// too. Destroy is deferred, so the rest of Awake still runs.
		if (this.Ceiling != null && GameData.current.MomoEvent[0x57] == 1)
		{
			UnityEngine.Object.Destroy(this.Ceiling.transform.gameObject);
		}
		if (this.miniboss || this.miniboss2)
		{
			if (GameData.current.MomoEvent[0x57] == 1)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
		// animID 1 is the idle value that AnimationEnd and SetHurtAnimation also return to.
		this.anim.SetInteger("animID", 1);
		if (!this.sleeping)
		{
			this.anim.Play("Idle", -1, 0f);
		}
		else
		{
			this.anim.Play("Sleeping", -1, 0f);
		}
		// rdm 1 is the pattern used if the intro ends through SetHurtAnimation rather than through
		// its timer, which picks its own value.
		this.rdm = 1;
	}

	private void AnimationEnd()
	{
		// Returns to Idle only for animID 4, 6 or 7. The value 5 set when an attack starts is left
		// as is.
		if (this.anim.GetInteger("animID") == 4)
		{
			this.anim.Play("Idle", -1, 0f);
			this.anim.SetInteger("animID", 1);
		}
		else if (this.anim.GetInteger("animID") == 6 || this.anim.GetInteger("animID") == 7)
		{
			this.anim.Play("Idle", -1, 0f);
			this.anim.SetInteger("animID", 1);
		}
	}

	protected override void SetHurtAnimation()
	{
		// Taking damage ends the intro at once. The switch to Idle is skipped while Alert is
		// playing, so that clip is not cut off.
		this.intro = false;
		if (!this.anim.GetCurrentAnimatorStateInfo(0).IsName("Alert"))
		{
			this.anim.SetInteger("animID", 1);
			this.anim.Play("Idle", -1, 0f);
		}
	}

	private void SetStandardFace()
	{
		this.hurt = false;
	}

	private void SetHurtFace()
	{
		this.ResetChecks();
	}

	private void SetAttackFace()
	{
	}

	private void RNG()
	{
		// With int bounds Random.Range excludes the maximum, so rdm becomes 1, 2 or 3. Pattern 4
		// is reached only through the miniboss2 intro.
		this.rdm = UnityEngine.Random.Range(1, 4);
	}

	/// <summary>
	/// Clearing step2up means the next pattern must be started again through attack_range and a
	/// positive step.
	/// </summary>
	private void ResetChecks()
	{
		this.step2 = 0f;
		this.step2up = false;
		this.attacking = false;
		this.step_check1 = false;
		this.step_check2 = false;
		this.step_check3 = false;
		this.step_check4 = false;
	}

	protected override void Update()
	{
		base.Update();
	}

	protected override void EnemyDeath()
	{
		// dead latches, so the XP award, cleanup and death sound happen once even though hp stays
		// at or below 0 on later calls.
		if (this.hp <= 0f && !this.dead)
		{
			if (this.BrokenCeiling != null)
			{
				this.BrokenCeiling.transform.gameObject.SetActive(true);
			}
			Platformer3D.AddXP(this.xp);
			if (this.WarningFxInstance != null)
			{
				UnityEngine.Object.Destroy(this.WarningFxInstance.gameObject);
			}
			if (this.attack_obj_instance != null)
			{
				UnityEngine.Object.Destroy(this.attack_obj_instance.gameObject);
			}
			if (this.attack_obj_instance2 != null)
			{
				UnityEngine.Object.Destroy(this.attack_obj_instance2.gameObject);
			}
			if (this.HealthBarInstance != null)
			{
				UnityEngine.Object.Destroy(this.HealthBarInstance.gameObject);
			}
			// soundPrefab must carry an AudioSource. It is placed at the enemy's position so the
			// death sound plays from there.
			this.soundInstance = UnityEngine.Object.Instantiate<GameObject>(this.soundPrefab);
			this.soundInstance.transform.position = base.transform.position;
			MainScr.audioHandler.PlayOneShot(this.soundInstance.GetComponent<AudioSource>(), this.death_sfx, AudioHandler.AudioType.SFX, false, true, 0f);
			this.dead = true;
		}
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		if (MainScr.isGlobalPaused() || this.dead)
		{
			return;
		}
		// A hit abandons any pattern in progress. Its counters reset, and the warning and hitbox
		// objects are destroyed so they cannot land after the interruption.
		if (this.hurt)
		{
			this.ResetChecks();
			this.step2 = 0f;
			this.step2up = false;
			if (this.WarningFxInstance != null)
			{
				UnityEngine.Object.Destroy(this.WarningFxInstance.gameObject);
			}
			if (this.attack_obj_instance != null)
			{
				UnityEngine.Object.Destroy(this.attack_obj_instance.gameObject);
			}
			if (this.attack_obj_instance2 != null)
			{
				UnityEngine.Object.Destroy(this.attack_obj_instance2.gameObject);
			}
		}
		if (this.intro && this.alert)
		{
			// At step 5 the Alert clip plays and the contact-damage collider is enabled.
			// CanIgnoreStun stays true until step passes 200, when the intro ends, invincible is
			// cleared and step restarts.
			if (this.step > 5f && !this.step_check1)
			{
				this.CanIgnoreStun = true;
				this.collisionDmg.transform.gameObject.GetComponent<BoxCollider>().enabled = true;
				this.anim.Play("Alert", -1, 0f);
				this.step_check1 = true;
			}
			if (this.step > 200f)
			{
				this.CanIgnoreStun = false;
				this.intro = false;
				this.invincible = false;
				this.step = 0f;
				this.ResetChecks();
				// miniboss2 goes straight into pattern 4 with step2up already set, without waiting
				// for attack_range.
				if (this.miniboss2)
				{
					this.step2up = true;
					this.rdm = 4;
				}
				else
				{
					this.RNG();
				}
			}
		}
		else
		{
			if (!this.intro)
			{
				// Ending a pattern sets step to -1, so the next one cannot start until step is
				// positive again.
				if (this.attack_range && this.step > 0f && !this.hurt)
				{
					this.step2up = true;
				}
				if (this.step2up && !this.hurt)
				{
					this.step2 += 60f * Time.deltaTime;
					// Lead-in shared by every pattern. At step2 5 the warning effect spawns,
					// velocity stops and attacking is set. Between 5 and 10 the enemy keeps
					// turning toward the player.
					if (this.step2 > 5f && !this.step_check3)
					{
						this.WarningFxInstance = UnityEngine.Object.Instantiate<GameObject>(this.WarningFxPrefab);
						this.WarningFxInstance.transform.position = new Vector3(base.transform.position.x, base.transform.position.y + this.EffectOffset.y, base.transform.position.z);
						this.anim.Play("Idle", -1, 0f);
						this.anim.SetInteger("animID", 1);
						this.velocity = new Vector3(0f, 0f, 0f);
						this.attacking = true;
						this.step_check3 = true;
					}
					if (this.step2 > 5f && this.step2 < 10f)
					{
						this.FacePlayer();
					}
					if (this.rdm == 1)
					{
						// Pattern 1 spawns one hitbox from slot 0 at step2 11. It is parented to
						// the enemy so it moves with it, and rotated 90 degrees times
						// facingDirection.x.
						if (this.step2 > 11f && !this.step_check2)
						{
							this.anim.Play("Melee1", -1, 0f);
							this.anim.SetInteger("animID", 5);
							this.attack_obj_instance = UnityEngine.Object.Instantiate<GameObject>(this.attack_obj_prefab[0]);
							this.attack_obj_instance.transform.position = base.transform.position;
							this.attack_obj_instance.transform.SetParent(base.transform, true);
							this.attack_obj_instance.transform.rotation = Quaternion.Euler(0f, 90f * this.facingDirection.x, 0f);
							this.attack_obj_instance.GetComponent<EnemyDamage>().enemy = base.GetComponent<CommonEnemy>();
							EnemyDamage component = this.attack_obj_instance.GetComponent<EnemyDamage>();
							component.enemy = base.GetComponent<CommonEnemy>();
							// Only the new instance's AttackDmg is scaled, so attack_multiplier
							// does not compound across attacks.
							component.AttackDmg *= this.attack_multiplier;
							this.step_check2 = true;
						}
						if (this.step2 > 186f)
						{
							this.attacking = false;
							// step -1 plus ResetChecks means the next random pattern waits for
							// attack_range and a positive step.
							this.step = -1f;
							this.RNG();
							this.ResetChecks();
						}
					}
					else if (this.rdm == 2)
					{
						// Pattern 2 spawns two hitboxes together, from slots 1 and 3. Each is kept
						// in its own field, so a hit or death can destroy both. The pattern lasts
						// until step2 210.
						if (this.step2 > 11f && !this.step_check2)
						{
							this.anim.Play("Melee2", -1, 0f);
							this.anim.SetInteger("animID", 5);
							this.attack_obj_instance = UnityEngine.Object.Instantiate<GameObject>(this.attack_obj_prefab[1]);
							this.attack_obj_instance.transform.position = base.transform.position;
							this.attack_obj_instance.transform.SetParent(base.transform, true);
							this.attack_obj_instance.transform.rotation = Quaternion.Euler(0f, 90f * this.facingDirection.x, 0f);
							this.attack_obj_instance.GetComponent<EnemyDamage>().enemy = base.GetComponent<CommonEnemy>();
							EnemyDamage firstHitboxDamage = this.attack_obj_instance.GetComponent<EnemyDamage>();
							firstHitboxDamage.enemy = base.GetComponent<CommonEnemy>();
							firstHitboxDamage.AttackDmg *= this.attack_multiplier;
							this.attack_obj_instance2 = UnityEngine.Object.Instantiate<GameObject>(this.attack_obj_prefab[3]);
							this.attack_obj_instance2.transform.position = base.transform.position;
							this.attack_obj_instance2.transform.SetParent(base.transform, true);
							this.attack_obj_instance2.transform.rotation = Quaternion.Euler(0f, 90f * this.facingDirection.x, 0f);
							this.attack_obj_instance2.GetComponent<EnemyDamage>().enemy = base.GetComponent<CommonEnemy>();
							EnemyDamage secondHitboxDamage = this.attack_obj_instance2.GetComponent<EnemyDamage>();
							secondHitboxDamage.enemy = base.GetComponent<CommonEnemy>();
							secondHitboxDamage.AttackDmg *= this.attack_multiplier;
							this.step_check2 = true;
						}
						if (this.step2 > 210f)
						{
							this.attacking = false;
							this.step = -1f;
							this.RNG();
							this.ResetChecks();
						}
					}
					else if (this.rdm == 3)
					{
						// Pattern 3 plays Roar at step2 11. At 50 it starts RoarFX and spawns the
						// slot 2 hitbox 1.5 units up.
						if (this.step2 > 11f && !this.step_check1)
						{
							this.anim.Play("Roar", -1, 0f);
							this.anim.SetInteger("animID", 5);
							this.step_check1 = true;
						}
						if (this.step2 > 50f && !this.step_check2)
						{
							this.RoarFX.Play();
							this.attack_obj_instance = UnityEngine.Object.Instantiate<GameObject>(this.attack_obj_prefab[2]);
							this.attack_obj_instance.transform.position = new Vector3(base.transform.position.x, base.transform.position.y + 1.5f, base.transform.position.z);
							this.attack_obj_instance.transform.SetParent(base.transform, true);
							this.attack_obj_instance.transform.rotation = Quaternion.Euler(0f, 90f * this.facingDirection.x, 0f);
							this.attack_obj_instance.GetComponent<EnemyDamage>().enemy = base.GetComponent<CommonEnemy>();
							EnemyDamage roarDamage = this.attack_obj_instance.GetComponent<EnemyDamage>();
							roarDamage.enemy = base.GetComponent<CommonEnemy>();
							roarDamage.AttackDmg *= this.attack_multiplier;
							this.step_check2 = true;
						}
						if (this.step2 > 260f)
						{
							this.attacking = false;
							this.step = -1f;
							// The roar is always followed by pattern 2 instead of a random pick.
							this.rdm = 2;
							this.ResetChecks();
						}
					}
					else if (this.rdm == 4)
					{
						// Every stage of pattern 4 is offset by 840 ticks: effects at 840, fall at
						// 911, landing at 980 and the end at 1100, about 18 s in at 60 Hz.
						float num = 840f;
						float preFallStep = num;
						float fallStep = 71f + num;
						float landStep = 140f + num;
						float endStep = 260f + num;
						if (this.step2 > preFallStep && !this.step_check4)
						{
							for (int i = 0; i < this.CeilingFXPreFall.Length; i++)
							{
								this.CeilingFXPreFall[i].Play();
							}
							MainScr.audioHandler.PlayOneShot(this.source, this.sfx[0], AudioHandler.AudioType.SFX, false, true, 0f);
							CameraScript.shakeScreen(20f, 5f, 0, 30f);
							this.step_check4 = true;
						}
						// The fall hides BrokenCeiling and destroys Ceiling, so both must be
						// assigned for this pattern.
						if (this.step2 > fallStep && !this.step_check1)
						{
							this.CanIgnoreStun = true;
							MainScr.audioHandler.PlayOneShot(this.source, this.sfx[1], AudioHandler.AudioType.SFX, false, true, 0f);
							CameraScript.shakeScreen(20f, 5f, 0, 30f);
							this.BrokenCeiling.transform.gameObject.SetActive(false);
							UnityEngine.Object.Destroy(this.Ceiling.transform.gameObject);
							this.anim.Play("Fall", -1, 0f);
							for (int j = 0; j < this.CeilingFXPosFall.Length; j++)
							{
								this.CeilingFXPosFall[j].Play();
							}
							this.step_check1 = true;
						}
						if (this.step2 > landStep && !this.step_check2)
						{
							CameraScript.shakeScreen(20f, 5f, 0, 30f);
							Controller.setRumble(0.5f, 0.5f, 0.1f, 0);
							this.anim.Play("Land", -1, 0f);
							this.step_check2 = true;
						}
						if (this.step2 > endStep)
						{
							this.CanIgnoreStun = false;
							this.step = -1f;
							this.RNG();
							this.ResetChecks();
						}
					}
				}
			}
		}
	}

	[Header("MaceKnightBehaviour Stuff")]
	public bool miniboss;

	public bool miniboss2;

	/// <summary>
	/// true makes the enemy start in the alert intro. SetHurtAnimation or the intro timer clears
	/// it.
	/// </summary>
	public bool intro = true;

	public bool sleeping;

	public GameObject[] attack_obj_prefab;

	private Animator anim;

	private GameObject attack_obj_instance;

	private GameObject attack_obj_instance2;

	/// <summary>
	/// Pattern selector: 1 and 2 are melee, 3 is the roar, 4 is the ceiling fall.
	/// </summary>
	public int rdm = -1;

	public ParticleSystem RoarFX;

	public GameObject BrokenCeiling;

	public GameObject Ceiling;

	public ParticleSystem[] CeilingFXPreFall;

	public ParticleSystem[] CeilingFXPosFall;

	public AudioClip[] sfx;

	private Vector3 init_forward;

	/// <summary>
	/// These flags latch one-shot stages inside a pattern, and their meaning differs from pattern
	/// to pattern.
	/// </summary>
	private bool step_check1;

	private bool step_check2;

	private bool step_check3;

	private bool step_check4;

	/// <summary>
	/// Ticks since the current pattern started, in 60ths of a second. It is advanced only while
	/// step2up is set.
	/// </summary>
	public float step2;

	public float step3;

	private bool follow;
}
