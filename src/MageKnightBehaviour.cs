/*
 * Drives a caster enemy on CommonEnemy whose attack cycle is paced by step2 in 60ths of a second.
 * Once attack_range is set and step is positive, it chooses at step2 5 by distance to the player.
 * Within 5 units it randomly casts a close attack (pattern 1) or backdashes (pattern 2). Farther
 * away it fires a projectile at the player's position (pattern 3). Attacks land at step2 75, and
 * the cycle ends at 110, or at 26 for the backdash. A hit cancels everything.
 */
using System;
using TMPro;
using UnityEngine;

public class MageKnightBehaviour : CommonEnemy
{
	protected override void Awake()
	{
		base.Awake();
		this.anim = base.GetComponent<Animator>();
		this.init_forward = base.transform.forward;
		this.anim.SetInteger("animID", 1);
		this.anim.Play("MageIdle", -1, 0f);
	}

	private void AnimationEnd()
	{
		if (this.anim.GetInteger("animID") == 4)
		{
			this.anim.Play("MageIdle", -1, 0f);
			this.anim.SetInteger("animID", 1);
		}
	}

	protected override void SetHurtAnimation()
	{
		this.anim.SetInteger("animID", 4);
		this.anim.Play("MageHurt", -1, 0f);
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

	private void ResetChecks()
	{
		this.step_check1 = false;
		this.step_check2 = false;
		this.step_check3 = false;
		this.step_check4 = false;
	}

	protected override void Update()
	{
		base.Update();
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		if (MainScr.isGlobalPaused())
		{
			// Zeroing velocity while paused keeps the enemy from carrying movement through the
			// pause.
			this.velocity = new Vector3(0f, 0f, 0f);
			return;
		}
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
		}
		if (this.attack_range && this.step > 0f && !this.hurt)
		{
			this.step2up = true;
		}
		if (this.step2up && !this.hurt)
		{
			this.step2 += 60f * Time.deltaTime;
			if (this.step2 > 5f && !this.step_check1)
			{
				// A squared length below 25 means the player is closer than 5 units, with no
				// square root needed.
				if (this.CheckPlayerDistance().sqrMagnitude < 25f)
				{
					this.FacePlayer();
					// Integer Random.Range excludes 3, so pattern is 1 or 2.
					this.pattern = UnityEngine.Random.Range(1, 3);
					if (this.pattern == 1)
					{
						this.WarningFxInstance = UnityEngine.Object.Instantiate<GameObject>(this.WarningFxPrefab);
						this.WarningFxInstance.transform.position = new Vector3(base.transform.position.x, base.transform.position.y + 1f, base.transform.position.z);
						this.anim.Play("MageCast", -1, 0f);
						this.attacking = true;
					}
					else if (this.pattern == 2)
					{
						MainScr.audioHandler.PlayOneShot(this.source, this.sfx[1], AudioHandler.AudioType.SFX, false, true, 0f);
						// Backdash starts with an upward hop of 3. It switches on the AfterImage
						// gc with a resetTimer of 20.
						this.velocity.y = 3f;
						this.anim.Play("MageBackdash", -1, 0f);
						this.gc.active = true;
						this.gc.resetTimer = 20f;
					}
				}
				else
				{
					this.FacePlayer();
					this.pattern = 3;
					this.WarningFxInstance = UnityEngine.Object.Instantiate<GameObject>(this.WarningFxPrefab);
					this.WarningFxInstance.transform.position = new Vector3(base.transform.position.x, base.transform.position.y + 1f, base.transform.position.z);
					// The target is captured here, about 70 ticks before the projectile spawns,
					// with z fixed at -100.
					this.targetPos = new Vector3(MainScr.PlayerObj.transform.position.x, MainScr.PlayerObj.transform.position.y + 1f, -100f);
					this.anim.Play("MageCast", -1, 0f);
					this.attacking = true;
				}
				this.step_check1 = true;
			}
			if (this.step2 > 75f && !this.step_check2)
			{
				if (this.pattern == 1)
				{
					this.attacking = false;
					this.attack_obj_instance = UnityEngine.Object.Instantiate<GameObject>(this.attack_obj_prefab2);
					this.attack_obj_instance.transform.position = new Vector3(base.transform.position.x, base.transform.position.y + 1f, base.transform.position.z);
					this.attack_obj_instance.transform.SetParent(base.transform, true);
					EnemyDamage component = this.attack_obj_instance.GetComponent<EnemyDamage>();
					component.enemy = base.GetComponent<CommonEnemy>();
					component.AttackDmg *= this.attack_multiplier;
				}
				else if (this.pattern == 3)
				{
					this.attacking = false;
					MainScr.audioHandler.PlayOneShot(this.source, this.sfx[0], AudioHandler.AudioType.SFX, false, true, 0f);
					// The projectile spawns 4.75 units up and 0.1 ahead along facingDirection.x.
					// forceZDepth replaces its z with zDepth.
					Vector3 position = new Vector3(base.transform.position.x + 0.1f * this.facingDirection.x, base.transform.position.y + 4.75f, base.transform.position.z);
					if (this.forceZDepth)
					{
						position.z = this.zDepth;
					}
					this.attack_obj_instance = UnityEngine.Object.Instantiate<GameObject>(this.attack_obj_prefab);
					this.attack_obj_instance.transform.position = position;
					this.attack_obj_instance.GetComponent<AlrauneProjectile>().targetPos = this.targetPos;
					// finalDir is spawn position minus target, normalised, so it points from the
					// target back toward the spawn point.
					this.attack_obj_instance.GetComponent<AlrauneProjectile>().finalDir = Vector3.Normalize(this.attack_obj_instance.transform.position - this.attack_obj_instance.GetComponent<AlrauneProjectile>().targetPos);
					// The projectile's EnemyDamage sits on its first child, not on the root.
					EnemyDamage enemyDamage = this.attack_obj_instance.transform.GetChild(0).GetComponent<EnemyDamage>();
					enemyDamage.enemy = base.GetComponent<CommonEnemy>();
					enemyDamage.AttackDmg *= this.attack_multiplier;
				}
				this.step_check2 = true;
			}
			if (this.step2 > 110f)
			{
				if (this.pattern == 1)
				{
					this.ResetChecks();
					// step at -60 keeps the step > 0 check false until step climbs back past 0,
					// which spaces out the attacks.
					this.step = -60f;
					this.step2 = 0f;
					this.step2up = false;
				}
				else if (this.pattern == 3)
				{
					this.ResetChecks();
					this.step = -60f;
					this.step2 = 0f;
					this.step2up = false;
				}
			}
			// While step2 is between 6 and 10, velocity.x gains 20 per step opposite to
			// facingDirection. It is zeroed at 26.
			if (this.step2 > 6f && this.step2 < 10f && this.pattern == 2)
			{
				this.velocity.x += 20f * this.facingDirection.x * -1f;
			}
			if (this.step2 > 26f && this.pattern == 2)
			{
				this.velocity.x = 0f;
				this.ResetChecks();
				this.step = -60f;
				this.step2 = 0f;
				this.step2up = false;
			}
		}
	}

	[Header("MageKnightBehaviour Stuff")]
	public AudioClip[] sfx;

	public GameObject WeaponInstance;

	public Animator anim;

	private GameObject attack_obj_instance;

	public GameObject attack_obj_prefab;

	public GameObject attack_obj_prefab2;

	private Vector3 init_forward;

	public int pattern;

	public bool step_check1;

	public bool step_check2;

	public bool step_check3;

	public bool step_check4;

	public float step2;

	private Vector3 targetPos;

	private Vector3 finalDir;

	public AfterImage gc;
}
