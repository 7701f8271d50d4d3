/*
 * Drives a two-phase boss as a tick-driven state machine. FixedUpdate runs the Pattern method
 * chosen by the integer pattern, and each pattern compares the inherited step counter against
 * fixed thresholds, using step_checks flags so each one-shot action fires once per run. A pattern
 * ends by rewinding step, to zero or to a negative value that lengthens the pause before the next
 * pattern, then calling RNG to pick a successor and ResetChecks to clear the flags. EnemyDeath
 * sends the first defeat into the transformation pattern 7, which refills hp and sets Phase1Check,
 * and the second into the ending pattern 8; both of these are timed with dead_step instead of
 * step. Phase1Check switches the random pattern pool, several delays and the phase 2 screen shake
 * and afterimage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SimpleJSON;
	public class PoemeBehaviour : CommonEnemy
	{
		[Header("PoemeBehaviour")]
		public bool Phase1Check = false;					// Is the boss in phase 2
		/// <summary>
		/// Values 0 to 11 select Pattern00 to Pattern11 in FixedUpdate, where 0 runs the
		/// introduction; any other value runs no pattern at all.
		/// </summary>
		public int pattern;									// Behaviour sequence
		private float step2;
		private float step3;
		/// <summary>
		/// Gains 60 per second in phase 2; each time it passes 30, FixedUpdate shakes the camera
		/// and sets it back to zero.
		/// </summary>
		private float screenshakeStep;
		/// <summary>
		/// Counts the extra phase 2 projectiles of the current Pattern02 run; times 18 degrees it
		/// gives each projectile's direction.
		/// </summary>
		private int chainCount;
		public ParticleSystem[] WarpFX;						// Boss warp teleport burst
		public ParticleSystem[] HandFX;						// Boss hand warp particle
		public ParticleSystem[] GroundFX;					// Boss ground pound FX
		public ParticleSystem[] TransformationFX;			// For phase 2 transformation
		public GameObject Hand;								// Hand object parent
		public GameObject PostCutscene;						// Phase 2 end cutscene object
		public GameObject MiddleScreenRef;					// Middle area for the arena
		public GameObject DeathFX;							// Boss final FX
		public GameObject FaceInstance;						// Face manager
		public GameObject[] Doors;							// Arena entrance doors
		public GameObject[] Nodes;							// Battle box positions
		public AudioClip[] frikkaSFX;						// Sound bank
		/// <summary>
		/// Spawned attacks are kept here so the hurt and death handling can destroy them; Pattern02
		/// writes up to index numberOfObjects - 1 (44 in phase 2) and Pattern11 up to 12, so the
		/// array needs at least 45 entries.
		/// </summary>
		public GameObject[] attack_obj_instance;			// Attack instance prefab
		public GameObject[] attack_obj_prefab;				// Attack prefab
		/// <summary>
		/// Ring size for Pattern02, set to 40 in phase 1 and 45 in phase 2 each time the ring
		/// fires.
		/// </summary>
		public float numberOfObjects;						// Number of proyectiles for the attack pattern
		public Sprite NotificationIcon;						// Item drop
		public GameObject BossDropPrefab;					// Item drop prefab
		private GameObject BossDropInstance;				// Item drop instance
		public Animator anim;								// Animations
		/// <summary>
		/// One-shot flags for the running pattern; each pattern gives its own meaning to the
		/// indices, and ResetChecks clears them all.
		/// </summary>
		public bool[] step_checks;							// Check done actions
		private Vector3 initPos;							// Init target position
		private Vector3 init_forward;						// Init target forward direction
		private Vector3 dist;								// Distance to player
		private Vector3 playerPos;							// Player position
		private Vector3 targetPos;							// Destination target
		private float height;								// Attack height
		private Vector3 atk_spawn_pos;						// Attack last position
		private Vector3 atk_final_pos;						// Attack destination position
		public AfterImage gc;								// After image effect
		public GameObject Phase2Particles;					// Phase 2 particles
		private GameObject main;							// Main
		private float tempGroundGravity;
		private float tempAirGravity;
		/// <summary>
		/// Gravity values captured in Awake; Pattern11 and EnemyDeath restore from these after the
		/// floating section has set gravity to zero.
		/// </summary>
		private float initAirGravity;
		private float initGroundGravity;
		// ==============================================================
		// Functions
		// ==============================================================
		protected override void Awake()
		{
			base.Awake();
			PoemeBoss = true;
			p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
			main = MainScr.MainObj;

			anim = GetComponent<Animator>();
			anim.Play("IdleBattle", -1, 0.0f);

			// Stored before any pattern runs, so these are the values that come back once
			// Pattern11 has zeroed gravity.
			initAirGravity = airGravity;
			initGroundGravity = groundGravity;

			init_forward = transform.forward;
			initPos = transform.position;
			// Allocated before ResetChecks runs, which iterates over it; the shown patterns use
			// indices 0 to 9.
			step_checks = new bool[32];
			ResetChecks();
		}

		void AnimationEnd()
		{

        }

		// Do a hurt reaction
		protected override void SetHurtAnimation()
		{
			anim.Play("Hurt", -1, 0.0f);
		}

		// Do the face hurt action
		void SetHurtFace()
		{
			// Only phase 1 turns the afterimage off here; in phase 2, FixedUpdate switches it back
			// on every tick.
			if (!Phase1Check)
			{
				gc.active = false;		// Turn off after image on hurt
				gc.resetTimer = 0f;
			}
			// Clearing the flags makes an interrupted pattern start its one-shot steps again from
			// the beginning.
			ResetChecks();
			int i = FaceInstance.GetComponent<FaceAnimation>().HurtFace;

			FaceInstance.GetComponent<FaceAnimation>().SetFace(i);
		}

		// Turn back to the standard face
		void SetStandardFace()
		{
			int i = FaceInstance.GetComponent<FaceAnimation>().StandardFace;

			FaceInstance.GetComponent<FaceAnimation>().SetFace(i);
			// Clearing hurt stops the FixedUpdate block that cancels patterns and destroys attacks
			// on every tick while hurt is set.
			hurt = false;
		}

		// Reset the action checks
		void ResetChecks()
		{
			for (int i = 0; i < step_checks.Length; i++)
			{
				step_checks[i] = false;
			}
			step2 = 0;
		}

		// Check distance to player and helps to choose patterns
		void CheckDistanceToPlayer()
		{
			// Offset from the player to the boss, with y zeroed so that RNG measures distance on
			// the horizontal plane only.
			dist = transform.position - MainScr.PlayerObj.transform.position;
			dist.y = 0f;
		}

		// Choose randomly a pattern
		void RNG()
		{
			CheckDistanceToPlayer();
			int last_pattern = pattern;
            if (!Phase1Check)
            {
				// Integer Random.Range excludes the upper bound, so i is 1 to 5 and phase 1 picks
				// 1, 2, 3, 4 or 11 with equal odds.
				int i = Random.Range(1, 6);
				if (i == 1)
				{
					pattern = 1;
				}
				else if (i == 2)
				{
					pattern = 2;
				}
				else if (i == 3)
				{
					pattern = 3;
				}
				else if (i == 4)
				{
					pattern = 4;
				}
				else if (i == 5)
				{
					pattern = 11;
				}
			}
            else
            {
				// 49 is 7 squared, so this pool applies beyond 7 units, and pattern 9 gets two of
				// its five slots. For example, dist (5,0,5) has sqrMagnitude 50 and uses this
				// pool.
				if (dist.sqrMagnitude > 49f)
				{
					int i = Random.Range(1, 6);
					if (i == 1)
					{
						pattern = 6;
					}
					else if (i == 2)
					{
						pattern = 2;
					}
					else if (i == 3)
					{
						pattern = 3;
					}
					else if (i == 4)
					{
						pattern = 9;
					}
					else if (i == 5)
					{
						pattern = 9;
					}
				}
				// Exactly one of the two pools runs, since dist does not change between the tests.
				// Here i is 1 to 7, which gives patterns 5 and 10 two chances each and 6, 2 and 3
				// one each.
				if (dist.sqrMagnitude <= 49f)
				{
					int i = Random.Range(1, 8);
					if (i == 1)
					{
						pattern = 6;
					}
					else if (i == 2)
					{
						pattern = 10;
					}
					else if (i == 3)
					{
						pattern = 5;
					}
					else if (i == 4)
					{
						pattern = 5;
					}
					else if (i == 5)
					{
						pattern = 10;
					}
					else if (i == 6)
					{
						pattern = 2;
					}
					else if (i == 7)
					{
						pattern = 3;
					}
				}
			}
			
			// Rerolls by recursion until the choice differs from the previous pattern. Every pool
			// holds more than one value, so the recursion ends; patterns set directly elsewhere
			// skip this rule.
			if (last_pattern == pattern)
			{
				RNG();
			}
		}

		// INTRODUCTION CUTSCENE
		void Pattern00()
		{
			// Runs once step passes 1. It starts the boss music, name and HP bar, enables the item
			// drop, locks the camera and activates the doors, then hands over to the heavy shot
			// with step at -90, which delays that pattern's first threshold at 5.
			if (step > 1f)
			{
				MainScr.MusicControllerObj.GetComponent<MusicController>().PlaySong(34, true, true);
				BossNamesScr.bossname = "boss_04";
				BossHPBarScr.BossEnemyComponent = GetComponent<PoemeBehaviour>();
				BossHPBarScr.active = true;
				BossDropItem = true;

				MainScr.CamMotherObj.GetComponent<CameraScript2D>().lockToQuadrants = true;

				for (int i = 0; i < Doors.Length; i++)
				{
					Doors[i].transform.gameObject.SetActive(true);
				}
				FacePlayer();
				step = -90f;
				pattern = 3;
			}
		}

		// NO ATTACK
		void Pattern01()
		{
			if (step > 5f && !step_checks[0])
			{
				FacePlayer();
				if (!anim.GetCurrentAnimatorStateInfo(0).IsName("IdleBattle"))
				{
					anim.Play("IdleBattle", -1, 0.0f);
				}
				// Integer Range(0, 3) yields 0, 1 or 2, so only the first three Nodes can be
				// chosen.
				int nodeIndex = Random.Range(0, 3);
				targetPos = Nodes[nodeIndex].transform.position;
				step_checks[0] = true;
			}
			if (step > 5f)
			{
				FacePlayer();
				// Lerping by 6 * deltaTime closes a fixed fraction of the remaining gap each tick,
				// so the boss eases into the node instead of moving at constant speed.
				transform.position = Vector3.Lerp(transform.position, targetPos, 6f * Time.deltaTime);
			}
			// Picks the next pattern after a 120-unit drift with step back at 0.
			if (step > 125f)
			{
				step = 0;
				RNG();
				ResetChecks();
			}
		}

		// Barrages: circle radial barrage
		void Pattern02()
		{
			// Warning phase: plays the idle matching the current phase and spawns the warning
			// effect 1 unit above the boss, 60 units before the ring fires.
			if (step > 5f && !step_checks[0])
			{
				chainCount = 0;
				step3 = 0;
				FacePlayer();
				if (!Phase1Check)
				{
						if (!anim.GetCurrentAnimatorStateInfo(0).IsName("IdleBattle"))
						{
							anim.Play("IdleBattle", -1, 0.0f);
						}
				}
				else
				{
					if (!anim.GetCurrentAnimatorStateInfo(0).IsName("IdlePhase2"))
					{
						anim.Play("IdlePhase2", -1, 0.0f);
					}
				}

				WarningFxInstance = Instantiate(WarningFxPrefab);
				WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z);
				attacking = true;
				step_checks[0] = true;
			}
			// The full ring fires once at 65 with camera shake and a sound; each projectile gets
			// this boss as its damage source and a target 20 units from its start.
			if (step > 65f && !step_checks[2])
			{
				FacePlayer();
				MainScr.audioHandler.PlayOneShot(source, frikkaSFX[0], AudioHandler.AudioType.SFX);
				CameraScript.shakeScreen(20f, 20, 0);
				if (!Phase1Check)
				{
					numberOfObjects = 40;
				}
				else 
				{
					numberOfObjects = 45;
				}
				
				for ( int i = 0; i < numberOfObjects; ++i)
				{
					var scr = new PoemeBarrierProjectile[50];
					attack_obj_instance[i] = Instantiate(attack_obj_prefab[0]);
					attack_obj_instance[i].transform.position = new Vector3(transform.position.x, transform.position.y + 1f, -113f);
					attack_obj_instance[i].GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
					scr[i] = attack_obj_instance[i].GetComponent<PoemeBarrierProjectile>();

					scr[i].initPos = scr[i].transform.position;

					float dist = 20;
					// The target is the start position plus (cos, sin) of the computed angle
					// scaled by 20, kept on the projectile's own z.
					scr[i].finalDir = new Vector3(scr[i].initPos.x + Mathf.Cos(360 / numberOfObjects * i) * dist, scr[i].initPos.y + Mathf.Sin(360 / numberOfObjects * i) * dist, scr[i].initPos.z);
				}

				step_checks[2] = true;
			}
			// more projectiles from Phase 2
			if (step > 65f && Phase1Check && step < 110f)
			{
				// step3 gains 60 per second; each time it passes 1, one projectile spawns and
				// step3 returns to 0, so the stream runs only while step is between 65 and 110 in
				// phase 2.
				step3 += 60f * Time.deltaTime;
				if (step3 > 1f)
				{
					chainCount++;
					attack_obj_instance[0] = Instantiate(attack_obj_prefab[0]);
					attack_obj_instance[0].transform.position = new Vector3(transform.position.x, transform.position.y + 1f, -113f);
					attack_obj_instance[0].GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
					var scr = attack_obj_instance[0].GetComponent<PoemeBarrierProjectile>();

					scr.initPos = scr.transform.position;

					float dist = 20;
					float ang = 18;
					// The angle is chainCount * 18 degrees converted to radians, so the stream
					// sweeps a full circle every 20 shots. chainCount 5 gives 90 degrees, which
					// puts the target 20 units straight above initPos.
					scr.finalDir = new Vector3(scr.initPos.x + Mathf.Cos(chainCount * ang / 180f * Mathf.PI) * dist, scr.initPos.y + Mathf.Sin(chainCount * ang / 180f * Mathf.PI) * dist, scr.initPos.z);
					step3 = 0f;
				}
			}

			// Phase 1 leaves at 90 for the idle drift with step at -180; phase 2 keeps going until
			// 200 and then always continues with the warp.
			if (step > 90f && !Phase1Check)
			{
				attacking = false;
				pattern = 1;
				step = -180f;
				ResetChecks();
			}
			if (step > 200f)
			{
				attacking = false;
				pattern = 6;
				step = 0;
				ResetChecks();
			}
		}

		// Heavy shot: a projectile that deals half of the player's health
		void Pattern03()
		{
			// Warning at 5, shot at 65, second gun animation at 115 and exit at 150, each gated by
			// its own flag.
			if (step > 5f && !step_checks[0])
			{
				FacePlayer();
				anim.Play("Leigun", -1, 0.0f);
				WarningFxInstance = Instantiate(WarningFxPrefab);
				WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z);
				attacking = true;
				step_checks[0] = true;
			}
			if (step > 65f && !step_checks[2])
			{
				height = 1.75f;
				atk_spawn_pos = new Vector3(transform.position.x + 0.85f * facingDirection.x, transform.position.y + height, transform.position.z);

				attack_obj_instance[0] = Instantiate(attack_obj_prefab[1]);
				// Damage is half of Platformer3D.player_hp at the moment of firing, rounded up: 7
				// gives Ceil(3.5) = 4.
				attack_obj_instance[0].GetComponent<EnemyDamage>().AttackDmg = (int)Mathf.Ceil(Platformer3D.player_hp / 2f);
				attack_obj_instance[0].GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
				attack_obj_instance[0].transform.position = atk_spawn_pos;
				Vector3 euler = attack_obj_instance[0].transform.localRotation.eulerAngles;

				// z 0 aims the shot right; any facingDirection.x other than 1 turns it to -180,
				// aiming it left.
				if (facingDirection.x == 1)
				{
					euler.z = 0f;
				}
				else
				{
					euler.z = -180f;
				}
				attack_obj_instance[0].transform.localRotation = Quaternion.Euler(euler);

				step_checks[2] = true;
			}
			if (step > 115f && !step_checks[3])
			{
				anim.Play("Leigun2", -1, 0.0f);
				step_checks[3] = true;
			}
			if (step > 150)
			{
				attacking = false;
				// Phase 2 patterns have a shorter delay
				if (!Phase1Check)
				{
					// Phase 1 rewinds to -120 and phase 2 to -90, so phase 2 waits 30 fewer units
					// before the next pattern's first action at 5.
					step = -120f;
				}
				else
				{
					step = -90f;
				}
				RNG();
				ResetChecks();
			}
		}

		// Straight projectile: fires a projectile towards the player's position
        void Pattern04()
        {
			if (step > 5 && !step_checks[0])
			{
				FacePlayer();
				anim.Play("Leigun", -1, 0.0f);
				height = 1.75f;
				WarningFxInstance = Instantiate(WarningFxPrefab);
				WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + height, transform.position.z);
				atk_spawn_pos = new Vector3(transform.position.x + 1f * facingDirection.x, transform.position.y + height, transform.position.z);
				// The target x is sampled at warning time, not at firing, so the shot flies to
				// where the player stood 60 units earlier; y and z keep the boss's height and
				// depth.
				atk_final_pos = new Vector3(p3d.transform.position.x, transform.position.y + height, transform.position.z);
				attacking = true;
				step_checks[0] = true;
			}

			if (step > 65 && !step_checks[2])
			{
				anim.Play("Leigun2", -1, 0.0f);
				attack_obj_instance[0] = Instantiate(attack_obj_prefab[2]);
				var scr = attack_obj_instance[0].GetComponent<PoemeProjectile>();

				attack_obj_instance[0].transform.position = atk_spawn_pos;
				scr.initPos = atk_spawn_pos;
				scr.finalPos = atk_final_pos;
				// This projectile's damage component sits on its first child, not on the root as
				// with the heavy shot.
				EnemyDamage eD = attack_obj_instance[0].transform.GetChild(0).GetComponent<EnemyDamage>();
				eD.enemy = GetComponent<CommonEnemy>();

				CameraScript.shakeScreen(140f, 50, 0);
				step_checks[2] = true;
			}

			if (step > 90)
			{
				attacking = false;
				// Phase 2 patterns have a shorter delay
				if (!Phase1Check)
				{
					step = -120f;
				}
				else
				{
					// Phase 2 rewinds only to -30, which is 90 units less idle time than phase 1's
					// -120.
					step = -30f;
				}
				RNG();
				ResetChecks();
			}
		}

		// sword melee: takes out sword and do repeated melee attacks
		void Pattern05()
		{
			// Warning at 5; the combo animation and first sword prefab follow at 10, the facing
			// update at 75 and the second sword prefab at 76.
			if (step > 5f && !step_checks[0])
			{
				FacePlayer();
				height = 1.75f;
				WarningFxInstance = Instantiate(WarningFxPrefab);
				WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + height, transform.position.z);
				attacking = true;
				step_checks[0] = true;
			}
			if (step > 75f && !step_checks[3])
			{
				FacePlayer();
				step_checks[3] = true;
			}
			if (step > 76f && !step_checks[1])
			{
				FacePlayer();
				float dir = facingDirection.x;
				attack_obj_instance[1] = Instantiate(attack_obj_prefab[4]);
				attack_obj_instance[1].transform.position = transform.position;
				// Parenting keeps the hitbox moving with the boss; rotating by 90 degrees times
				// facingDirection.x turns it toward the side the boss faces.
				attack_obj_instance[1].transform.SetParent(transform, true);
				attack_obj_instance[1].transform.GetChild(0).GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
				attack_obj_instance[1].transform.rotation = Quaternion.Euler(0, 90f * facingDirection.x, 0);
				attack_obj_instance[1].transform.GetChild(0).transform.rotation = Quaternion.Euler(0, 90f * facingDirection.x, 0);
				Vector3 euler = attack_obj_instance[1].transform.GetChild(1).transform.localRotation.eulerAngles;
				// x * Sign(x) * dir is the magnitude of x carrying dir's sign, so 30 with dir -1
				// becomes -30 and mirrors the child's tilt for left-facing swings.
				euler.x = euler.x * Mathf.Sign(euler.x) * dir;
				attack_obj_instance[1].transform.GetChild(1).transform.localRotation = Quaternion.Euler(euler);
				step_checks[1] = true;
			}
			// Though written last, this block fires first because its threshold is the lowest
			// (10).
			if (step > 10f && !step_checks[2])
			{
				anim.Play("MeleeCombo", -1, 0.0f);
				float dir = facingDirection.x;
				attack_obj_instance[0] = Instantiate(attack_obj_prefab[3]);
				attack_obj_instance[0].transform.position = transform.position;
				attack_obj_instance[0].transform.SetParent(transform, true);
				attack_obj_instance[0].transform.GetChild(0).GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
				attack_obj_instance[0].transform.rotation = Quaternion.Euler(0, 111f * facingDirection.x, 0);
				attack_obj_instance[0].transform.GetChild(0).transform.rotation = Quaternion.Euler(0, 90f * facingDirection.x, 0);
				Vector3 euler = attack_obj_instance[0].transform.GetChild(1).transform.localRotation.eulerAngles;
				euler.x = euler.x * Mathf.Sign(euler.x) * dir;
				attack_obj_instance[0].transform.GetChild(1).transform.localRotation = Quaternion.Euler(euler);
				step_checks[2] = true;
			}
			if (step > 110)
			{
				attacking = false;
				// i is 1 or 2: either a normal RNG pick, or a direct follow-up slash. Starting at
				// 34 places Pattern10 just below its slash threshold of 35, so it skips that
				// pattern's wait.
				int i = Random.Range(1, 3);
				if (i == 1)
				{
					step = 0f;
					RNG();
				}
                else if (i == 2)
                {
					step = 34f;
					pattern = 10;
				}
				ResetChecks();
			}
		}

		// warp: teleports to a random battle node
		void Pattern06()
		{
			if (step > 5f && !step_checks[0])
			{
				FacePlayer();
				if (!anim.GetCurrentAnimatorStateInfo(0).IsName("IdlePhase2"))
				{
					anim.Play("IdlePhase2", -1, 0.0f);
				}
				// Only the first three Nodes can be picked, as in Pattern01.
				int nodeIndex = Random.Range(0, 3);
				targetPos = Nodes[nodeIndex].transform.position;
				step_checks[0] = true;
			}
			// WarpFX plays at the old position at 23, the boss moves at 25, and the effect plays
			// again at the destination.
			if (step > 23 && !step_checks[2])
			{
				for (int i = 0; i < WarpFX.Length; ++i)
				{
					WarpFX[i].Play();
				}
				MainScr.audioHandler.PlayOneShot(source, frikkaSFX[4], AudioHandler.AudioType.SFX);
				step_checks[2] = true;
			}
			if (step > 25 && !step_checks[1])
			{
				transform.position = targetPos;
				FacePlayer();
				for (int i = 0; i < WarpFX.Length; ++i)
				{
					WarpFX[i].Play();
				}
				step_checks[1] = true;
			}
			if (step > 50)
			{
				step = 0f;
				RNG();
				ResetChecks();
			}
		}

		// Start phase 2, the boss character will do shakes and transform
		void Pattern07()
		{
			// Timed by dead_step because EnemyDeath has already set dead. Shaking lasts from 0 to
			// 180, and the transformation fires once dead_step passes 240.
			if (dead_step > 0 && dead_step < 180)
			{
				shake_time = 60;
				CameraScript.shakeScreen(40f, 40, 0);
			}
			if (dead_step > 240 && !step_checks[0])
			{
				// Sets a flag in the current game data when the transformation happens.
				GameData.current.MomoEvent[49] = 1;
				for (int i = 0; i < TransformationFX.Length; i++)
				{
					TransformationFX[i].Play();
				}
				MainScr.audioHandler.PlayOneShot(source, frikkaSFX[5], AudioHandler.AudioType.SFX);
				CameraScript.shakeScreen(90f, 8, 0);
				Phase2Particles.transform.gameObject.SetActive(true);

				ResetChecks();
				// Refilling hp and clearing stun, invincible and dead returns the boss to a
				// fighting state, so EnemyDeath can fire again for the final defeat; phase 2 has
				// 25000 hp.
				max_hp = 25000f;
				hp = max_hp;
				hp2 = max_hp;
				stun = 0;
				invincible = false;
				dead = false;
				anim.SetBool("Phase1End", true);
				anim.Play("IdlePhase2", -1, 0.0f);
				BossNamesScr.bossname = "boss_05";
				BossHPBarScr.BossEnemyComponent = GetComponent<PoemeBehaviour>();
				BossHPBarScr.active = true;
				HPDisplay();
				MainScr.MusicControllerObj.GetComponent<MusicController>().PlaySong(36, true, true);
				// Resumes step-driven patterns with a warp after a -120 delay, and zeroes
				// dead_step for the ending later on.
				step = -120f;
				dead_step = 0f;
				pattern = 6;
			}
		}

		// End of boss battle
		void Pattern08()
		{
			// The guard keeps the animation from restarting on every tick while the ending runs.
			if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Phase1End"))
			{
				anim.Play("Phase1End", -1, 0.0f);
			}

			// One-shot reward at 225. The drop and achievement apply only if BossDropItem is set,
			// which the intro does; archive and map updates are batched into one JSONArray and
			// written with a single UpdateDataJSON call for the current save slot.
			if (dead_step > 225 && !step_checks[1])
			{
				JSONArray arr = new JSONArray();
				if (BossDropItem)
				{
					// set achievement AFTER b05 defeated (it's the one with the second phase)
					MainScr.achievementManager.SetAchievement("ACH14");
					GameData.inventory.Add(GameData.itemDatabase.GetItem("poemedrop"), false, 1);
					MainScr.ItemHudObj.GetComponent<ItemHUD> ().Refresh (0);
					ItemNotifications.SetNotification(MainScr.GetString("itemget_55"), NotificationIcon);
					arr.Add (SaveLoad.CreateAddItemParam ("poemedrop"));
				}
				GameData.current.UnlockArchive (3);
				arr.Add (SaveLoad.CreateUpdateArchiveParam ());
				arr.Add (SaveLoad.CreateUpdateMapParam ());
				SaveLoad.UpdateDataJSON (MainScr.saveSlot, arr);

				MainScr.PlayerObj.GetComponent<Platformer3D> ().ClearVelocities (true);
				GameData.current.UnlockArchive (3);
				// Add money golden apples
				Platformer3D.AddMoney(2500f);

				step_checks[1] = true;
			}
			// From 345 the post-battle cutscene object is active; at 465 the camera is unlocked,
			// the phase 2 particles are hidden and the boss object is destroyed, which ends all of
			// its updates.
			if (dead_step > 345f)
			{
				// Spawn event
				PostCutscene.transform.gameObject.SetActive(true);
			}
			if (dead_step > 465f)
			{
				MainScr.CamMotherObj.GetComponent<CameraScript2D>().lockToQuadrants = false;

				Phase2Particles.transform.gameObject.SetActive(false);

				Destroy(gameObject);
            }
		}

		// fast slash: dashes towards and does 1 quick slash attack
		void Pattern09()
		{
			// Idle at 5, dash animation at 24, then a dash window from 40 to 50 with the slash
			// spawned at 45, partway through it.
			if (step > 5f && !step_checks[0])
			{
				FacePlayer();
				anim.Play("IdlePhase2", -1, 0.0f);
				step_checks[0] = true;
			}
			if (step > 24 && !step_checks[2])
			{
				attacking = true;
				FacePlayer();
				anim.Play("Dash", -1, 0.0f);
				step_checks[2] = true;
			}
			if (step > 40f && !step_checks[3])
			{
				MainScr.audioHandler.PlayOneShot(source, frikkaSFX[4], AudioHandler.AudioType.SFX);
				step_checks[3] = true;
			}
			// For the 10 units between 40 and 50, horizontal velocity is forced to 25 in the
			// facing direction; this is the dash itself.
			if (step > 40f && step < 50f)
			{
				velocity.x = 25f * facingDirection.x;
			}
			if (step > 45f && !step_checks[1])
			{
				anim.Play("Slash3", -1, 0.0f);
				float dir = facingDirection.x;
				attack_obj_instance[1] = Instantiate(attack_obj_prefab[5]);
				attack_obj_instance[1].transform.position = transform.position;
				attack_obj_instance[1].transform.SetParent(transform, true);
				attack_obj_instance[1].transform.GetChild(0).GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
				attack_obj_instance[1].transform.rotation = Quaternion.Euler(0, 90f * facingDirection.x, 0);
				attack_obj_instance[1].transform.GetChild(0).transform.rotation = Quaternion.Euler(0, 90f * facingDirection.x, 0);
				Vector3 euler = attack_obj_instance[1].transform.GetChild(1).transform.localRotation.eulerAngles;
				euler.x = euler.x * Mathf.Sign(euler.x) * dir;
				attack_obj_instance[1].transform.GetChild(1).transform.localRotation = Quaternion.Euler(euler);
				step_checks[1] = true;
			}
			if (step > 150)
			{
				attacking = false;

				step = 0f;
				RNG();
				ResetChecks();
			}
		}

		// fast slash: do 1 quick slash attack
		void Pattern10()
		{
			if (step > 5f && !step_checks[0])
			{
				FacePlayer();
				anim.Play("IdlePhase2", -1, 0.0f);
				step_checks[0] = true;
			}
			// Uses the same slash prefab as Pattern09 but without a dash, firing at 35 and ending
			// at 130.
			if (step > 35f && !step_checks[1])
			{
				attacking = true;
				anim.Play("Slash3FromIdle", -1, 0.0f);
				float dir = facingDirection.x;
				attack_obj_instance[1] = Instantiate(attack_obj_prefab[5]);
				attack_obj_instance[1].transform.position = transform.position;
				attack_obj_instance[1].transform.SetParent(transform, true);
				attack_obj_instance[1].transform.GetChild(0).GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
				attack_obj_instance[1].transform.rotation = Quaternion.Euler(0, 90f * facingDirection.x, 0);
				attack_obj_instance[1].transform.GetChild(0).transform.rotation = Quaternion.Euler(0, 90f * facingDirection.x, 0);
				Vector3 euler = attack_obj_instance[1].transform.GetChild(1).transform.localRotation.eulerAngles;
				euler.x = euler.x * Mathf.Sign(euler.x) * dir;
				attack_obj_instance[1].transform.GetChild(1).transform.localRotation = Quaternion.Euler(euler);
				step_checks[1] = true;
			}
			if (step > 130)
			{
				attacking = false;

				step = 0f;
				RNG();
				ResetChecks();
			}
		}

		// Power attack: jumps into the air, do screenshake and spawn lines to deal damage
		void Pattern11()
		{
			if (step > 5f && !step_checks[0])
			{
				FacePlayer();
				anim.Play("IdleBattle", -1, 0.0f);
				step_checks[0] = true;
			}
			// Gravity is zeroed so the boss stays where it warps. CanIgnoreStun stays set until
			// this pattern ends at 400 or EnemyDeath clears the flags.
			if (step > 32 && !step_checks[2])
			{
				tempAirGravity = airGravity;
				tempGroundGravity = groundGravity;

				gravityMultiplier = 0;
				airGravity = 0f;
				groundGravity = 0f;
				for (int i = 0; i < WarpFX.Length; ++i)
				{
					WarpFX[i].Play();
				}
				MainScr.audioHandler.PlayOneShot(source, frikkaSFX[4], AudioHandler.AudioType.SFX);
				CanIgnoreStun = true;
				step_checks[2] = true;
			}
			if (step > 36 && !step_checks[1])
			{
				// Forcing facing to 1 turns every offset of plus or minus facingDirection.x below
				// into a fixed right and left pair around MiddleScreenRef.
				facingDirection.x = 1;
				transform.position = MiddleScreenRef.transform.position;
				for (int i = 0; i < WarpFX.Length; ++i)
				{
					WarpFX[i].Play();
				}
				gc.active = true;
				// The afterimage timer is set to 180 (3 * 60), so the effect is on during the
				// float.
				gc.resetTimer = 3f * 60f;
				step_checks[1] = true;
			}
			if (step > 90 && !step_checks[3])
			{
				attacking = true;
				anim.Play("Groundpound", -1, 0.0f);
				CameraScript.shakeScreen(80f, 40, 0);
				for (int i = 0; i < HandFX.Length; ++i)
				{
					HandFX[i].transform.SetParent(Hand.transform, true);
					HandFX[i].transform.localPosition = Vector3.zero;
					HandFX[i].Play();
				}

				height = 1.75f;
				// Three warnings: one at the boss and one 5 units to each side and 4 units below,
				// where the two prefab 7 attacks appear at 180.
				WarningFxInstance = Instantiate(WarningFxPrefab);
				WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + height, transform.position.z);
				WarningFxInstance = Instantiate(WarningFxPrefab);
				WarningFxInstance.transform.position = new Vector3(transform.position.x + 5f * facingDirection.x, transform.position.y - 4f, transform.position.z);
				WarningFxInstance = Instantiate(WarningFxPrefab);
				WarningFxInstance.transform.position = new Vector3(transform.position.x - 5f * facingDirection.x, transform.position.y - 4f, transform.position.z);
				step_checks[3] = true;
            }
			if (step > 180 && !step_checks[5])
			{
				attack_obj_instance[0] = Instantiate(attack_obj_prefab[7]);
				attack_obj_instance[0].transform.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
				attack_obj_instance[1] = Instantiate(attack_obj_prefab[7]);
				attack_obj_instance[1].transform.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
				attack_obj_instance[0].transform.position = new Vector3(transform.position.x - 5f * facingDirection.x, transform.position.y - 4f, transform.position.z);
				attack_obj_instance[1].transform.position = new Vector3(transform.position.x + 5f * facingDirection.x, transform.position.y - 4f, transform.position.z);

				step_checks[5] = true;
			}
			// Runs every tick after 216 and restores gravity from the Awake values, so it is back
			// in force before the impact at 224.
			if (step > 216)
			{
				gravityMultiplier = 200;
				airGravity = initAirGravity;
				groundGravity = initGroundGravity;
			}

			// Impact: ground effects on the hand, prefab 8 at the boss, and the first prefab 6
			// pair 1 unit to each side. Each later block adds a pair one unit further out every 3
			// step units, reaching 5 units at 236 in slots 10 and 11.
			if (step > 224 && !step_checks[4])
			{
				for (int i = 0; i < GroundFX.Length; ++i)
				{
					GroundFX[i].transform.SetParent(Hand.transform, true);
					GroundFX[i].transform.localPosition = Vector3.zero;
					GroundFX[i].Play();
				}
				attack_obj_instance[12] = Instantiate(attack_obj_prefab[8]);
				attack_obj_instance[12].transform.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
				attack_obj_instance[12].transform.position = transform.position;

				CameraScript.shakeScreen(30f, 8, 0);

				attack_obj_instance[2] = Instantiate(attack_obj_prefab[6]);
				attack_obj_instance[2].transform.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
				attack_obj_instance[3] = Instantiate(attack_obj_prefab[6]);
				attack_obj_instance[3].transform.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
				attack_obj_instance[2].transform.position = new Vector3(transform.position.x - 1f * facingDirection.x, transform.position.y, transform.position.z);
				attack_obj_instance[3].transform.position = new Vector3(transform.position.x + 1f * facingDirection.x, transform.position.y, transform.position.z);
				step_checks[4] = true;
            }
			if (step > 227 && !step_checks[6])
			{
				attack_obj_instance[4] = Instantiate(attack_obj_prefab[6]);
				attack_obj_instance[4].transform.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
				attack_obj_instance[5] = Instantiate(attack_obj_prefab[6]);
				attack_obj_instance[5].transform.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
				attack_obj_instance[4].transform.position = new Vector3(transform.position.x - 2f * facingDirection.x, transform.position.y, transform.position.z);
				attack_obj_instance[5].transform.position = new Vector3(transform.position.x + 2f * facingDirection.x, transform.position.y, transform.position.z);

				step_checks[6] = true;
			}
			if (step > 230 && !step_checks[7])
			{
				attack_obj_instance[7] = Instantiate(attack_obj_prefab[6]);
				attack_obj_instance[7].transform.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
				attack_obj_instance[6] = Instantiate(attack_obj_prefab[6]);
				attack_obj_instance[6].transform.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
				attack_obj_instance[7].transform.position = new Vector3(transform.position.x - 3f * facingDirection.x, transform.position.y, transform.position.z);
				attack_obj_instance[6].transform.position = new Vector3(transform.position.x + 3f * facingDirection.x, transform.position.y, transform.position.z);

				step_checks[7] = true;
			}
			if (step > 233 && !step_checks[8])
			{
				attack_obj_instance[8] = Instantiate(attack_obj_prefab[6]);
				attack_obj_instance[8].transform.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
				attack_obj_instance[9] = Instantiate(attack_obj_prefab[6]);
				attack_obj_instance[9].transform.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
				attack_obj_instance[8].transform.position = new Vector3(transform.position.x - 4f * facingDirection.x, transform.position.y, transform.position.z);
				attack_obj_instance[9].transform.position = new Vector3(transform.position.x + 4f * facingDirection.x, transform.position.y, transform.position.z);

				step_checks[8] = true;
			}
			if (step > 236 && !step_checks[9])
			{
				attack_obj_instance[10] = Instantiate(attack_obj_prefab[6]);
				attack_obj_instance[10].transform.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
				attack_obj_instance[11] = Instantiate(attack_obj_prefab[6]);
				attack_obj_instance[11].transform.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
				attack_obj_instance[10].transform.position = new Vector3(transform.position.x - 5f * facingDirection.x, transform.position.y, transform.position.z);
				attack_obj_instance[11].transform.position = new Vector3(transform.position.x + 5f * facingDirection.x, transform.position.y, transform.position.z);

				step_checks[9] = true;
			}
			// Clears CanIgnoreStun and picks the next pattern only after a long recovery up to
			// 400.
			if (step > 400)
			{
				attacking = false;

				CanIgnoreStun = false;

				step = 0f;
				RNG();
				ResetChecks();
			}
		}

		// Death control
		protected override void EnemyDeath()
		{
			// Acts only on the first tick that hp is at or below 0 while dead is false. dead is
			// set at the end, so later calls do nothing until Pattern07 clears it again.
			if (hp <= 0 && !dead)
			{
				hp = 0;
				invincible = true;
				if (WarningFxInstance != null)
				{
					Destroy(WarningFxInstance.gameObject);
				}
				// Destroys every stored attack instance, so none remains once the boss is
				// defeated.
				for ( int i = 0; i < attack_obj_instance.Length; ++i)
				{
					if (attack_obj_instance[i] != null)
					{
						Destroy(attack_obj_instance[i].gameObject);
					}
				}
				soundInstance = Instantiate(soundPrefab);
				soundInstance.transform.position = transform.position;
				MainScr.audioHandler.PlayOneShot(soundInstance.GetComponent<AudioSource>(), death_sfx);

				BossHPBarScr.BossEnemyComponent = null;
				BossHPBarScr.active = false;
				velocity = Vector3.zero;
				extraVelocity = Vector3.zero;

				p3d.ClearVelocities(true);
				ResetChecks();

				if (!Phase1Check)
				{
					// A defeat during Pattern11 after gravity was zeroed would never reach the
					// restore at 216, so the hand effects are stopped and gravity is restored
					// here.
					if (pattern == 11)
					{
						for(int i = 0; i < HandFX.Length; ++i)
						{
							HandFX[i].Stop();
						}

						gravityMultiplier = 200;
						airGravity = initAirGravity;
						groundGravity = initGroundGravity;
					}
					MainScr.MusicControllerObj.GetComponent<MusicController>().fadeOut = true;
					DialogueManager dialogue = main.GetComponent<DialogueManager>();

					dialogue.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));

					dialogue.push(new DialogueTextWait(MainScr.GetString("poeme_phase2"), transform.gameObject, new Vector2(0, 1.5f), 100f, true, false));

					dialogue.init();
					anim.Play("Phase1End", -1, 0.0f);
					// The transformation takes over from here; from now on Phase1Check selects the
					// phase 2 pool, timings and effects.
					pattern = 7;
					Phase1Check = true;
				}
				else
				{
					// Final defeat: plays the closing dialogue, stops the music, removes the
					// health bar, sets sys_cutscene to 1, and hands over to Pattern08 timed from
					// dead_step 0.
					DialogueManager dialogue = main.GetComponent<DialogueManager>();

					dialogue.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
					dialogue.push(new DialogueAnimMouth(transform.gameObject));
					DialogueTextWait dialogueText = new DialogueTextWait(MainScr.GetString("forest_dia10"), transform.gameObject, new Vector2(0f, 1.5f), 100f, true, false);
					dialogueText.SetUnclamp(true);

					dialogue.push(dialogueText);

					dialogue.init();
					CameraScript.shakeScreen(60f, 80, 0);
					anim.Play("Phase1End", -1, 0.0f);
					MainScr.MusicControllerObj.GetComponent<MusicController>().currentBGM = -1;
					MainScr.MusicControllerObj.GetComponent<MusicController>().StopSong();
					dead_step = 0;
					pattern = 8;
					if (HealthBarInstance != null)
					{
						Destroy(HealthBarInstance.gameObject);
					}
					MainScr.sys_cutscene = 1;
				}
				dead = true;
			}
		}

		// Update is called once per frame
		protected override void Update()
		{
			base.Update();
		}

		// Handle hurt reset, phase 2 effects and run the current pattern
		protected override void FixedUpdate()
		{
			base.FixedUpdate();
			// Patterns and effects freeze while the game is globally paused.
			if (!MainScr.isGlobalPaused())
			{
				// On every tick while hurt is set and the boss is alive, the current pattern is
				// cancelled and rerolled and all warnings and attacks are destroyed;
				// SetStandardFace clears hurt.
				if (hurt && !dead)
				{
					step2 = 0;
					ResetChecks();
					RNG();
					if (WarningFxInstance != null)
					{
						Destroy(WarningFxInstance.gameObject);
					}
					for (int i = 0; i < attack_obj_instance.Length; ++i)
					{
						if (attack_obj_instance[i] != null)
						{
							Destroy(attack_obj_instance[i].gameObject);
						}
					}
				}
				if (Phase1Check)
                {
					screenshakeStep += 60f * Time.deltaTime;
					// Shake is skipped during the transformation and while step is still at or
					// below 0 from a pattern's rewind.
					if (screenshakeStep > 30f && pattern != 7 && step > 0f)
					{
						CameraScript.shakeScreen(30f, 80, 0);
						screenshakeStep = 0f;
					}
					// Refreshes the afterimage every tick in phase 2, which keeps it running
					// regardless of SetHurtFace.
					gc.active = true;
					gc.resetTimer = 2000f;
				}
				

				if (pattern == 0)
				{
					Pattern00();
				}
				else if (pattern == 1)
				{
					Pattern01();
				}
				else if (pattern == 2)
				{
					Pattern02();
				}
				else if (pattern == 3)
				{
					Pattern03();
				}
				else if (pattern == 4)
				{
					Pattern04();
				}
				else if (pattern == 5)
				{
					Pattern05();
				}
				else if (pattern == 6)
				{
					Pattern06();
				}
				else if (pattern == 7)
				{
					Pattern07();
				}
				else if (pattern == 8)
				{
					Pattern08();
				}
				else if (pattern == 9)
				{
					Pattern09();
				}
				else if (pattern == 10)
				{
					Pattern10();
				}
				else if(pattern == 11)
				{
					Pattern11();
                }
			}
		}
	}
