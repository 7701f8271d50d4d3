/*
 * Base enemy behaviour driven by Unity callbacks. Awake scales the stats once and caches
 * components. OnTriggerStay turns each new PlayerDamage contact into damage, stun build-up, staged
 * knockback, effects and kill feedback, and records the hitting objects in InstancesHit so that
 * they cannot hit again while they exist. FixedUpdate advances the step timer, decays stun, lets
 * CheckStun turn stun above max_stun into a hurt state, applies that knockback, then runs gravity
 * and CharacterController movement and calls EnemyDeath. Once dead_step passes 3, FixedUpdate pays
 * out and destroys the object. Subclasses supply WalkTowardsPlayer and SetHurtAnimation and drive
 * movement through FollowPlayer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CommonEnemy : MonoBehaviour
{
	/// <summary>
	/// While pause_ai is set, FixedUpdate zeroes step before the alert increment, so step never
	/// gets past one frame's worth and step-gated actions do not advance.
	/// </summary>
	[Header ("Debug Settings")]
	public bool pause_ai;
	
	public bool show_debug_info;

	public bool counts_as_kill = true;

	/// <summary>
	/// Passed to GameData.SetFlag with value 1 when the death payout in FixedUpdate runs.
	/// </summary>
	public int DestroyFlag = -999999;

	[Header ("General Settings")]
	public Platformer3D p3d;
	/// <summary>
	/// Projectiles skip the CharacterController lookup, the hurt reaction in CheckStun, the
	/// movement block, EnemyDeath and the health bar update on hit.
	/// </summary>
	public bool projectile;
	public bool peaceful;
	public bool invincible;
	/// <summary>
	/// When set, EnemyDeath does not mark the enemy dead and FixedUpdate skips the payout and
	/// Destroy, so another script has to handle the death.
	/// </summary>
	public bool SpecificDeathEvent;
	[Header ("Combat Parameters")]
	public Vector3 facingDirection = new Vector3 (1f, 0f, 0f);
	public Vector3 spawnPos;
	public Vector3 spawnTransformForward;
	/// <summary>
	/// Multiplied by hp_multiplier in Awake, which also sets hp to the result. FixedUpdate clamps
	/// hp to 0..max_hp every tick.
	/// </summary>
	public float max_hp;
	public float hp;
	public float hp2;
	public float money;
	/// <summary>
	/// Stun above this value makes CheckStun trigger the hurt state. EnemyDeath sets it to 0.
	/// </summary>
	public float max_stun;
	public float stun;
	public bool CanIgnoreParryStun = false;
    /// <summary>
    /// When set, hits add no stun, so CheckStun is never triggered by player attacks.
    /// </summary>
    public bool CanIgnoreStun = false;

    [Header ("Physics")]
	public float modelAngle;

	/// <summary>
	/// When set, vertical velocity also decays by a quarter each tick, and a grounded enemy keeps
	/// any negative vertical velocity instead of having it zeroed.
	/// </summary>
	public bool useOldPhysics = false;
	public CharacterController charactercontroller;
	/// <summary>
	/// Without a CharacterController, dead_step only advances after death when this is set.
	/// </summary>
	public bool flyingEnemy = false;
	/// <summary>
	/// Picked each tick from groundGravity or airGravity, or 0.85 × airGravity while hurt. Awake
	/// copies both sources from MainScr globals.
	/// </summary>
	public float gravity;
	public float groundGravity;
	public float airGravity;
	public bool ignoreVerticalKnockback;
	public Vector3 velocity;
	/// <summary>
	/// Impulse added into velocity each tick after it has decayed by 25%. Knockback and pushes from
	/// OnControllerColliderHit arrive here.
	/// </summary>
	public Vector3 extraVelocity;
	/// <summary>
	/// After walking off an edge without moving upward, the enemy is snapped down to ground found
	/// within groundMaxDistance.
	/// </summary>
	public bool fixToFloor;
	public bool clampToBoundaries = true;
	private float deacc = 2f;
	public float gravityMultiplier = 1f;

	public float groundMaxDistance = 0.5f;

	[Header ("Combat (misc.)")]
	public GameObject ModelObj;
	public Vector3 ModelObjDefaultPos;
	/// <summary>
	/// Shake length in frames. Each hit sets it to 35, and FixedUpdate counts it down at 60 per
	/// second.
	/// </summary>
	public float shake_time;
	private float shake_max;
	public float shake_intensity = 0.25f;
	public Vector3 EffectOffset = new Vector3 (0f, 1f, 0f);
	/// <summary>
	/// Staged by each hit but only applied when CheckStun fires, and cleared at that point.
	/// </summary>
	private Vector3 Knockback;
	public float can_atk = 1f;
	public bool attack_range;
	/// <summary>
	/// Action timer counting one unit per frame at 60 fps while the enemy is alert and alive.
	/// CheckStun sets it to -stunPeriod, which delays re-arming until it climbs back above 1.
	/// </summary>
	public float step;
	public bool step2up;
	public bool dead;
	/// <summary>
	/// Advances after death only while grounded, or for flying enemies without a controller. Once
	/// it passes 3, FixedUpdate pays out and destroys the enemy.
	/// </summary>
	public float dead_step;
	public bool attacking;
	/// <summary>
	/// Makes the overkill money doubling happen at most once per enemy.
	/// </summary>
	private bool overkill;
	public bool hurt;
	private bool SpawnedFinalDeathFX = false;
	private bool killFeedbackPlayed = false;
	public bool DespawnBlood = false;
	public bool BossDropItem = true;

    /// <summary>
    /// Disabled when a stun triggers, and re-enabled by FixedUpdate once step exceeds 1.
    /// </summary>
    public EnemyDamage collisionDmg;
	public ArenaTrigger ArenaRef;

	[Header ("Alert Status")]
	public bool alert;
	public GameObject alertTarget;
	private Vector3 distToPlayer;

	/// <summary>
	/// Objects that have already dealt a hit. A PlayerDamage whose object is listed is ignored, and
	/// entries are removed only after their object is destroyed.
	/// </summary>
	protected List<GameObject> InstancesHit;

	private int poison = 0;
	private int poison_immune = 0;
	private int poison_resist = 0;
	private int poison_maxresist = 40;
	private int poison_duration = 600;
	private int poison_timer = 0;
	private int poison_inflict = 60;
	private int poison_damage = 1;

	[Header ("Prefabs/Instances")]
	public bool displayHealthBar = true;
	/// <summary>
	/// Set on the first HPDisplay call. Until then FixedUpdate does not update the stun bar.
	/// </summary>
	public bool spawnedHealthbarCanvas = false;
	/// <summary>
	/// When set, kill feedback leaves the health bar in place instead of destroying it.
	/// </summary>
	public bool PoemeBoss;
	public GameObject HealthBarInstance;
	public float HealthBarHeight = 1.967f;

	public GameObject MunnyPrefab;
	public GameObject HitFxPrefab;
	public GameObject DeathFxPrefab;
	public GameObject WarningFxPrefab;
	public GameObject soundPrefab;

	[Header ("Sounds - General")]
	public AudioSource source;
	protected AudioSourcePooler pooler;
	public AudioClip hurt_sfx;
	public AudioClip hit_sfx;
	public AudioClip counterhit_sfx;
	public AudioClip death_sfx;
	public AudioClip death_sfx2;

	[Header ("Combat multipliers (ignore in doubt)")]
	public float hp_multiplier = 1f;
	public float defense_multiplier = 1f;
	public float stun_multiplier = 1f;
	public float money_multiplier = 1f;
	public int attack_multiplier = 1;

	[Header ("IGNORE")]
	public GameObject DeathFxInstance;
	public GameObject WarningFxInstance;
	private Image stunBarInstance;
	public GameObject MunnyInstance;
	private GameObject HitFxInstance;
	public GameObject soundInstance;

	/// <summary>
	/// The AudioSourcePooler check runs once, in the first LateUpdate.
	/// </summary>
	private bool checkAudioPooler;
	private bool usingAudioPooler;

	private Animator animat;
	ItemHUD IH;

	private Transform _transform, _modelTransform;
	/// <summary>
	/// Distance checks give the enemy and the player the same z (zDepth), so only horizontal
	/// separation counts.
	/// </summary>
	public bool forceZDepth = true;
	public float zDepth = -100f;
	public int xp = 10;
	/// <summary>
	/// Length of the hurt delay in step units. At 120 and 60 fps, step goes from -120 to above 1 in
	/// about 121 frames, roughly two seconds.
	/// </summary>
	public float stunPeriod = 120f;
	/// <summary>
	/// Passed to StatCalc.GetDamage as defence against physical hits, after scaling by
	/// defense_multiplier in Awake.
	/// </summary>
	public float PhysDefense = 10f;
	public float MagDefense = 10f;
	public bool can_recv_dmg = true;
	private Renderer baseRender;
	public bool ApplyKnockback = true;
	/// <summary>
	/// Toggled on every hit, so subclasses can alternate between two hurt animations.
	/// </summary>
	public bool AltHurtAnim = true;

	/// <summary>
	/// The multipliers are applied here, so they take effect once per instance. For example, max_hp
	/// 50 with hp_multiplier 1.5 gives max_hp and hp of 75. ModelObjDefaultPos is captured before
	/// any shake so FixedUpdate can restore it.
	/// </summary>
	protected virtual void Awake ()
	{
		baseRender = GetComponentInChildren<Renderer> ();
		p3d = MainScr.PlayerObj.GetComponent<Platformer3D> ();
		
		_transform = transform;

		if (ModelObj != null) {
			_modelTransform = ModelObj.transform;
			ModelObjDefaultPos = _modelTransform.localPosition;
		}		

		max_hp = max_hp * hp_multiplier;
		hp = max_hp;
		money = money * money_multiplier;
		max_stun = max_stun * stun_multiplier;
		PhysDefense = PhysDefense * defense_multiplier;
		MagDefense = MagDefense * defense_multiplier;
		if (!projectile) {
			charactercontroller = GetComponent<CharacterController>();
		}
		source = GetComponent<AudioSource> ();
		animat = GetComponent<Animator>();
		IH = MainScr.ItemHudObj.GetComponent<ItemHUD>();

		if (HealthBarInstance != null){
			HealthBarInstance.transform.gameObject.SetActive(false);
		}

		collisionDmg = GetComponentInChildren<EnemyDamage>();
		spawnPos = _transform.position;
		spawnTransformForward = _transform.forward;
		InstancesHit = new List<GameObject> ();
		groundGravity = MainScr.GlobalGroundGravity;
		airGravity = MainScr.GlobalAirGravity;

		poison = 0;
		poison_immune = 0;
		poison_resist = 0;
		poison_maxresist = 40;
		poison_duration = 600; 
		poison_timer = 0;
		poison_inflict = 60;
		poison_damage = 1;
	}

	public void SetAngle(float angle)
    {
		modelAngle = angle;
    }

	public void HPDisplay ()
	{
		// The bar is shown only while alive and when IH.IsVisible(0) allows it. The fill is
		// hp/max_hp, for example 30/75 = 0.4.
		if (displayHealthBar && !dead && IH.IsVisible(0)) {
        		 
			if (!spawnedHealthbarCanvas) {
				spawnedHealthbarCanvas = true;
			}

			if (HealthBarInstance != null) {
				HealthBarInstance.transform.gameObject.SetActive(true);
				SetHealthVisual(hp/max_hp);
			}
		}
	}

	public void FacePlayer ()
	{
		// When the x positions are equal the enemy faces -1.
		if (Platformer3D.Platformer3DCurrentPos.x > _transform.position.x) {
			facingDirection.x = 1f;
		} else {
			facingDirection.x = -1f;
		}
	}

	/// <summary>
	/// The bar is only hidden here. It is shown again through HPDisplay on the next hit.
	/// </summary>
	public void HideHealthBar ()
	{
		if (HealthBarInstance != null) {
			Vector3 refEnemyCoords = _transform.position;
			Vector3 refPlayerCoords = Platformer3D.Platformer3DCurrentPos;
			if (forceZDepth) {
				refEnemyCoords.z = zDepth;
				refPlayerCoords.z = zDepth;
			}

			distToPlayer = refEnemyCoords - refPlayerCoords;
			distToPlayer.y = 0f;
			// For example, a global disable distance of 40 gives 35, so the bar hides beyond 35
			// units by comparing against 1225 in squared terms.
			float refDisableDistance = MainScr.GetGlobalDisableDistance() - 5f;
			if (distToPlayer.sqrMagnitude > refDisableDistance * refDisableDistance) {
				HealthBarInstance.transform.gameObject.SetActive(false);
			}
		}
	}

	public Vector3 CheckPlayerDistance ()
	{
		// z is zeroed, so the sign of x tells which side of the player the enemy is on.
		Vector3 calcVector = _transform.position - Platformer3D.Platformer3DCurrentPos;
		calcVector.z = 0f;
		return calcVector;
	}
 
    /// <summary>
    /// Expects HealthBarInstance to be non-null and its renderer's material to have an _HPFill
    /// property.
    /// </summary>
    public void SetHealthVisual (float healthNormalized)
    {
	    Renderer rend = HealthBarInstance.GetComponent<Renderer>();
	    rend.enabled = true;
	 
	    rend.material.SetFloat("_HPFill", healthNormalized);
    }

    public void SetStunVisual (float stunNormalized)
    {
	    Renderer rend = HealthBarInstance.GetComponent<Renderer>();
	    rend.enabled = true;
	 
	    rend.material.SetFloat("_StunFill", stunNormalized);
    }

    public void UpdateHealthVisualPosition()
    {
    }

	protected virtual void ResetAlert ()
	{
		Vector3 refEnemyCoords = _transform.position;
		Vector3 refPlayerCoords = Platformer3D.Platformer3DCurrentPos;
		if (forceZDepth) {
			refEnemyCoords.z = zDepth;
			refPlayerCoords.z = zDepth;
		}

		distToPlayer = refEnemyCoords - refPlayerCoords;
		distToPlayer.y = 0f;
		// Fixed radius of 20 units, compared as a squared distance of 400. Once the enemy is
		// farther than that horizontally, it drops alert.
		float refDisableDistance = 20f;
		if (distToPlayer.sqrMagnitude > refDisableDistance * refDisableDistance) {
			alert = false;
		}
			
	}

	/// <summary>
	/// Only marks the death, and only once because of the dead check. The payout and Destroy wait
	/// in FixedUpdate until dead_step passes 3.
	/// </summary>
	protected virtual void EnemyDeath ()
	{
		if (hp <= 0 && !SpecificDeathEvent && !dead) {
			hp = 0f;
			max_stun = 0f;
			dead = true;
		}
	}

	protected virtual void Update ()
	{
		if (MainScr.sys_debug == 1f && Input.GetKey ("w")) {
			hp -= 100000f;
		}
	}

	private void LateUpdate ()
	{
		// Deferred to LateUpdate and done only once, so the component lookup is not repeated every
		// frame.
		if (!checkAudioPooler) {
			if (GetComponent<AudioSourcePooler>()) usingAudioPooler = true;
			checkAudioPooler = true;
		}

		if (!MainScr.isGlobalPaused() && ModelObj != null) {
			_modelTransform.rotation = Quaternion.Euler (_transform.rotation.x, modelAngle * facingDirection.x, _transform.rotation.z);
			// Negative x scale mirrors the model to face the other side.
			_modelTransform.localScale = new Vector3 (facingDirection.x, 1f, 1f);
		}
	}

	protected virtual void FixedUpdate ()
	{		
		// Re-armed while alive, so a boss that comes back (Poeme's second phase) gets its kill
		// feedback again.
		if (hp > 0f) killFeedbackPlayed = false;
		HideHealthBar();
		UpdateHealthVisualPosition();

		// Keeps hp within 0..max_hp, so overkill damage leaves it at 0 and it can never exceed the
		// maximum.
		hp = Mathf.Clamp(hp, 0f, max_hp);

		if (!MainScr.isGlobalPaused ()) {
			// Caps falling speed at 15 units per second downward.
			velocity.y = Mathf.Clamp(velocity.y, -15f, 1000f);
			CheckStun();
			if (animat) {
				animat.speed = 1f;
			}

			if (pause_ai) {
				step = 0f;
			}

			if (!dead && alert) {
				// dT × 60 makes one unit per frame at 60 fps, independent of the frame rate.
				step += 1f * DeltaTimeGetter.dT * 60f;
			}
			else if (dead) {
				step = 0f;
				if (charactercontroller != null)
				{
					if (charactercontroller.isGrounded) dead_step += 1f * DeltaTimeGetter.dT * 60f;
				}
				else if (flyingEnemy)
				{
					dead_step += 1f * DeltaTimeGetter.dT * 60f;
				}
			}

			// Destroy takes effect at the end of the frame, so the rest of this tick still runs
			// for the dying enemy.
			if (dead_step > 3f && !SpecificDeathEvent) {
				if (ArenaRef != null) {ArenaRef.DeadCount++;}

				GameData.SetFlag (DestroyFlag, 1);
				Platformer3D.AddMoney (money);
				// Counter index 6 is incremented once per destroyed enemy, and reaching 1000 sets
				// the achievement.
				GameData.current.MomoEvent[6] += 1;
				if (GameData.current.MomoEvent[6] >= 1000){MainScr.achievementManager.SetAchievement("ACH13");}
				soundInstance = Instantiate(soundPrefab);
				soundInstance.transform.position = _transform.position;
				MainScr.audioHandler.PlayOneShot(soundInstance.GetComponent<AudioSource>(), death_sfx, AudioHandler.AudioType.SFX, false, true, 0f);

				DeathFxInstance = Instantiate (DeathFxPrefab);
				DeathFxInstance.transform.position = _transform.position + EffectOffset;
				CameraScript.shakeScreen(15f, 10f, 0, 30f);
				Destroy (this.gameObject);
			}

			if (stun > 0f) {
				// Decays by 0.3 per second (0.005 per 60th of a second). Negative stun is reset to
				// 0.
				stun -= 0.005f * DeltaTimeGetter.dT * 60f;
			} else if (stun < 0f) {
				stun = 0f;
			}

			if (step > 1f && hurt) {
				hurt = false;
			}

			if (step > 1f && collisionDmg != null) {
				collisionDmg.transform.gameObject.SetActive(true);
			} 
		
			if (!projectile) {
				if (spawnedHealthbarCanvas && displayHealthBar && HealthBarInstance != null){ 
						SetStunVisual(stun / max_stun);
				}

				if (charactercontroller != null)
                {
					
					if (!hurt)
					{
						if (charactercontroller.isGrounded)
						{
							gravity = groundGravity;
						}
						else if (!charactercontroller.isGrounded)
						{
							gravity = airGravity;
						}
					}
					else
					{
						gravity = airGravity * 0.85f;
					}
					

				}

				float deaccFactor = 0.25f;

				// A fixed 25% decay per tick, not scaled by time. For example, 8 becomes 6, then
				// 4.5, then 3.375.
				extraVelocity.x = Mathf.Lerp(extraVelocity.x, 0f, deaccFactor);
				extraVelocity.y = Mathf.Lerp(extraVelocity.y, 0f, deaccFactor);
				extraVelocity.z = Mathf.Lerp(extraVelocity.z, 0f, deaccFactor);

				velocity.x = Mathf.Lerp(velocity.x, 0f, deaccFactor);
				if (useOldPhysics) velocity.y = Mathf.Lerp(velocity.y, 0f, deaccFactor);
				velocity.z = Mathf.Lerp(velocity.z, 0f, deaccFactor);

				// Added after the decay, so a new impulse takes full effect on its first tick.
				velocity += extraVelocity;

				velocity.y -= gravity * DeltaTimeGetter.dT * gravityMultiplier;

                if (charactercontroller != null && !useOldPhysics) 
				{
					// Keeps grounded enemies from building up downward speed while resting on the
					// floor.
					if (charactercontroller.isGrounded && velocity.y < 0)
                    {
						velocity.y = 0;
                    }
				}

                //MOVE

                if (charactercontroller != null)
				{
					bool jumpCheck = false;
					bool wasGrounded = charactercontroller.isGrounded;
					// Recorded before the move, so an enemy moving upward is not snapped back
					// down.
					if (velocity.y > 0f) jumpCheck = true;

					if (charactercontroller.enabled) charactercontroller.Move (velocity * DeltaTimeGetter.dT);

					if (fixToFloor && wasGrounded && !charactercontroller.isGrounded && !jumpCheck)
					{
						Ray ray = new Ray(_transform.position, -_transform.up);
						RaycastHit hit;

						// Casts down from the pivot up to groundMaxDistance and moves down by the
						// distance hit, which keeps slope-walking enemies on the ground.
						if (Physics.Raycast(ray, out hit, groundMaxDistance))
						{
							charactercontroller.Move(new Vector3(0f, -hit.distance, 0f));
						}
					}
				}

				if (!projectile) {
					// Runs after the move, so death is checked with this tick's position and
					// grounded state.
					EnemyDeath ();
				}
			}
		} else {
			if (animat) {
				animat.speed = 0f;
			}
		}

		if (ModelObj != null) {
			if (shake_time > 0f) {
				shake_time = Mathf.MoveTowards (shake_time, 0f, 60f * DeltaTimeGetter.dT);
				shake_max = shake_intensity;
				// Each axis is random in [0, half of min(shake_max, shake_time)]. With
				// shake_intensity 0.25, the offset is at most 0.125 until shake_time falls below
				// 0.25.
				_modelTransform.localPosition = new Vector3 (Random.Range(0f, (Mathf.Min(shake_max, shake_time) - ((Mathf.Min(shake_max, shake_time))) / 2f)), Random.Range(0f, (Mathf.Min(shake_max, shake_time) - ((Mathf.Min(shake_max, shake_time))) / 2f)), 0f);
			} else {
				_modelTransform.localPosition = ModelObjDefaultPos;
				shake_time = 0f;
				shake_max = 0f;
			}
		}

		if (clampToBoundaries && MainScr.CameraBoundary != null)
		{
			// The boundary object's position and scale are read as the centre and size of a
			// rectangle. For example, position (10, 0) and scale (20, 10) clamp x to 0..20 and y
			// to -5..5.
			Vector2 s = MainScr.CameraBoundary.transform.position;
			Vector2 d = MainScr.CameraBoundary.transform.localScale;
			Vector2 RectBoundaryX = new Vector2(s.x - d.x * 0.5f, s.x + d.x * 0.5f);
			Vector2 RectBoundaryY = new Vector2(s.y - d.y * 0.5f, s.y + d.y * 0.5f);
			Vector3 pp = _transform.position;
			pp.x = Mathf.Clamp(pp.x, RectBoundaryX.x, RectBoundaryX.y);
			pp.y = Mathf.Clamp(pp.y, RectBoundaryY.x, RectBoundaryY.y);
			if (pp.x != _transform.position.x || pp.y != _transform.position.y)
			{
				_transform.position = pp;
			}
		}
	}
	
	protected virtual void OnTriggerStay (Collider other)
	{
		PlayerDamage pd = other.GetComponent<PlayerDamage> ();
		// Any object already in InstancesHit is skipped, so each attack object deals damage once
		// even though this fires every physics step while it overlaps.
		if(pd != null && !InstancesHit.Contains (other.gameObject) && pd.active && pd.enabled && can_recv_dmg && !invincible && !MainScr.isGlobalPaused ()) {
			int dmg = 0;
			float countermult = 1f;
			float stagger_mult = 1f;
			// Hits land harder on an enemy that is already hurt (×1.2) or is attacking (×1.1,
			// which also scales the stun added).
			if (hurt) {
				stagger_mult = 1.2f;
			}
			if (attacking) {
				countermult = 1.1f;
			}

			if (usingAudioPooler) {
				MainScr.audioHandler.PlayOneShot(source, pooler, hit_sfx, AudioHandler.AudioType.SFX, false, true, 0f);	
			} else {
				MainScr.audioHandler.PlayOneShot(source, hit_sfx, AudioHandler.AudioType.SFX, false, true, 0f);
			}

			Inventory iv = GameData.inventory;
            // Equipped passive items get their hit hook unless the hitbox opts out or the player
            // has SILENCE.
            if (!pd.ignoreHitEvent && !Platformer3D.HasStatusEffect(StatusEffectType.SILENCE))
            {
                for (int i = 0; i < iv.passiveSlots; i++)
                {
                    Item item = iv.GetPassiveEquip(i);
                    if (item != null)
                    {
                        item.HitEvent(this, pd);
                    }
                }
            }

            int DamageMag = 0;
			int DamagePhy = 0;

			if (pd.DmgType == PlayerDamage.DamageType.Physical) {
				DamagePhy = Mathf.CeilToInt (StatCalc.GetDamage (pd.PhysDmg, PhysDefense));
			} else if (pd.DmgType == PlayerDamage.DamageType.Magical) {
				DamageMag = Mathf.CeilToInt (StatCalc.GetDamage (pd.MagDmg, MagDefense));
			} else if (pd.DmgType == PlayerDamage.DamageType.Both) {
				DamagePhy = Mathf.CeilToInt (StatCalc.GetDamage (pd.PhysDmg, PhysDefense));
				DamageMag = Mathf.CeilToInt (StatCalc.GetDamage (pd.MagDmg, MagDefense));
			}

			// Each part is rounded up on its own, then the sum is scaled and rounded up again. For
			// example, physical 7.2 becomes 8, and while attacking 8 × 1.1 = 8.8 becomes 9.
			dmg = Mathf.CeilToInt ((DamagePhy + DamageMag) * countermult * stagger_mult);

			if (pd.DmgType != PlayerDamage.DamageType.None) {
				hp -= dmg;
			}

			shake_time = 35f;

			if (!alert && !peaceful) {
				alert = true;
			}
					
			// For example, with max_hp 75 a hit over 150 doubles the money drop, once.
			if (dmg > max_hp * 2f && !overkill) {
				money = money * 2f;
				overkill = true;
			}

			if (MainScr.sys_debug == 1f) {
				Debug.LogFormat ("Enemy [{0}] took {1} damage from object: {9}!\nPHYS DMG: {2} (atk: {3}, def: {4}); MAG DMG: {5} (atk: {6}, def: {7})); Multiplier: {8}",
								gameObject.name, dmg, DamagePhy, pd.PhysDmg, PhysDefense, DamageMag, pd.MagDmg, MagDefense, countermult, other.gameObject.name);

				print ("Counter: " + countermult + " / Stagger: " + stagger_mult);
			}
			if (pd.DmgType != PlayerDamage.DamageType.None) {
				HUDMain HUDBase = MainScr.GameHUDObj.GetComponent<HUDMain> ();
				// Zero damage shows a localized text entry instead of a number.
				if(dmg > 0){
					HUDBase.CreateEnemyDamageFX(dmg.ToString(), gameObject, _transform.position + EffectOffset);
				} else {
					HUDBase.CreatePlayerDamageFX(MainScr.GetString("sys_dia62"), gameObject, _transform.position + EffectOffset);
				}
			}

			if (pd.FreezeFrameValue > 0) MainScr.sys_combatpaused = pd.FreezeFrameValue;
			float frikkaMult = 1f;
			if (GameData.inventory.IsEquipped("frikkadrop")){frikkaMult = 1.4f;}
			if (!CanIgnoreStun)
            {
                // Stun accumulates across hits and is only resolved by CheckStun on the next
                // FixedUpdate.
                stun += pd.stun_amt * countermult * frikkaMult;
            }

			AltHurtAnim = !AltHurtAnim;

			Vector3 distanceVector = _transform.position - pd.transform.position;
			
			distanceVector.y = 0f;
			distanceVector.z = 0f;
			// After zeroing y and z, normalization leaves x at ±1, or a zero vector when both
			// objects share an x. In that case Knockback.x keeps its previous value.
			distanceVector.Normalize ();
			if (distanceVector.sqrMagnitude != 0f) {
				Knockback.x = pd.EnemyKnockback.x * distanceVector.x;
			}

			if (!ignoreVerticalKnockback) {
				Knockback.y = pd.EnemyKnockback.y;
			}
		
			if (pd.specialProperty != PlayerDamage.Property.EnemySpike) {
				HitFxInstance = Instantiate (HitFxPrefab);
				Transform itemTrans = HitFxInstance.transform;
				HitFXSpawner hfxspwn = HitFxInstance.GetComponent<HitFXSpawner>();
				itemTrans.position = _transform.position + EffectOffset;
				// The effect is turned ±90° to face away from the hitbox and parented to the enemy
				// so it follows it.
				itemTrans.rotation = Quaternion.Euler (0f, 90f * distanceVector.x, 0f);
				itemTrans.SetParent (_transform);
			
				if (DespawnBlood) {
					hfxspwn.DespawnBlood = true;
				}
				if (hp <= 0 && !SpawnedFinalDeathFX) {
					hfxspwn.DeathHit = true;
					SpawnedFinalDeathFX = true;
				}
				if(other.GetComponent<PlayerArrow>())
				{
					hfxspwn.CutFx = false;
				}
			}
			if (pd.ScreenshakeDuration > 0 && pd.ScreenshakeValue > 0) {
				CameraScript.shakeScreen(pd.ScreenshakeDuration, pd.ScreenshakeValue, 0, 30f);
			}

			// This plays the kill feedback at once. The dead flag itself is set later in
			// EnemyDeath during FixedUpdate, so a separate flag keeps this to a single run.
			if (hp <= 0 && !dead && !killFeedbackPlayed) {
				killFeedbackPlayed = true;
				CameraScript.shakeScreen(30f, 8.5f, 0, 30f);
				if(!PoemeBoss && HealthBarInstance != null){Destroy (HealthBarInstance.gameObject);}
				soundInstance = Instantiate(soundPrefab);
				soundInstance.transform.position = _transform.position;
				MainScr.audioHandler.PlayOneShot(soundInstance.GetComponent<AudioSource>(), death_sfx2, AudioHandler.AudioType.SFX, false, true, 0f);

				if(!Platformer3D.HasStatusEffect(StatusEffectType.SILENCE))
				{
					for (int i = 0; i < iv.passiveSlots; i++)
					{
						Item item = iv.GetPassiveEquip(i);
						if (item != null)
						{
							item.KillEvent(this);
						}
					}
				}

				if (pd.specialProperty != PlayerDamage.Property.EnemySpike && pd.pauseOnEnemyDeath) {
					MainScr.sys_combatpaused = 20f;
				}
			}
            if(!projectile)
            {
                HPDisplay();
            }
			if(BossHPBarScr.active){BossHPBarScr.offset = 2f;}

			// The hitbox, its parent and its children are all recorded, so a different collider of
			// the same attack cannot hit again either.
			if (other.transform.parent != null)
            {
			AddHit(other.transform.parent.gameObject);
            }
			AddHit (other.transform.gameObject);

            for (int i = 0; i < other.transform.childCount; i++)
            {
                if (other.transform.GetChild(i).gameObject != null)
                {
					AddHit(other.transform.GetChild(i).gameObject);
                }
            }

			// Drops entries whose objects have been destroyed, which keeps the list from growing
			// with dead attack objects.
			CleanUpHits();
		}
	}

	public void CheckStun() {
		// Stun only triggers once it is strictly greater than max_stun. It is reset to 0 for
		// projectiles too, which get no hurt reaction.
		if (stun > max_stun) {
			if (!projectile) {
				SetHurtAnimation ();
				if (collisionDmg != null) {
					collisionDmg.transform.gameObject.SetActive(false);
				}

                // Movement is cleared first, so the staged knockback is the only motion while the
                // enemy is hurt.
                velocity = Vector3.zero;
                extraVelocity = Vector3.zero;
				if (ApplyKnockback)
                {
					extraVelocity = new Vector3(Knockback.x, Knockback.y, 0f);
					Knockback.x = 0f;
					Knockback.y = 0f;
				}

				if (usingAudioPooler) {
					MainScr.audioHandler.PlayOneShot(source, pooler, hurt_sfx, AudioHandler.AudioType.SFX, false, true, 0f);	
				} else {
					MainScr.audioHandler.PlayOneShot(source, hurt_sfx, AudioHandler.AudioType.SFX, false, true, 0f);	
				}
				// A negative step keeps step-gated AI from acting, and keeps collisionDmg off,
				// until the timer climbs back above 1.
				step = -stunPeriod;
				attacking = false;
				hurt = true;
			}
			stun = 0f;
		}
	}
	
	
	protected virtual void WalkTowardsPlayer () {}
	protected virtual void SetHurtAnimation () {}

	/// <summary>
	/// Needs a non-null CharacterController. The enemy walks while step &gt; 0, and every 30 step
	/// units (half a second at 60 fps) it turns toward the player and restarts the timer.
	/// </summary>
	protected virtual void FollowPlayer() {
		if (alert && !attack_range && !attacking && !step2up && charactercontroller.isGrounded) {
			if (step > 0f) {
				WalkTowardsPlayer ();
			}
			if (step > 30f) {
				FacePlayer ();
				step = 0f;
			}
		}
	}
	
	/// <summary>
	/// Same as the parameterless version, but turns after turnFrequency step units instead of 30.
	/// </summary>
	protected virtual void FollowPlayer(float turnFrequency) {
		if (alert && !attack_range && !attacking && !step2up && charactercontroller.isGrounded) {
			if (step > 0f) {
				WalkTowardsPlayer ();
			}
			if (step > turnFrequency) {
				FacePlayer ();
				step = 0f;
			}
		}
		
	}

	void OnControllerColliderHit (ControllerColliderHit hit)
	{
		// On contact with layer 10 or 8, the enemy is pushed horizontally away from the hit object
		// by 0.2 units of extraVelocity per contact.
		if (hit.gameObject.layer == 10 || hit.gameObject.layer == 8) {
			Vector3 hitDir = _transform.position - hit.gameObject.transform.position;
			hitDir.y = 0f;
			hitDir.Normalize ();
			extraVelocity += hitDir / 5f;
		}
	}

	/// <summary>
	/// Duplicates are ignored, so registering a parent or child twice keeps a single entry.
	/// </summary>
	protected void AddHit(GameObject hit)
    {
		if (!InstancesHit.Contains(hit))
        {
			InstancesHit.Add(hit);
        }
    }

	protected void CleanUpHits()
    {
		// Iterates backwards so RemoveAt does not skip the element that follows. The Unity null
		// check also matches destroyed objects.
		for (int i = InstancesHit.Count - 1; i >= 0; i--)
        {
			GameObject obj = InstancesHit[i];
            if (obj == null)
            {
				InstancesHit.RemoveAt(i);
            }
        }
    }
}
