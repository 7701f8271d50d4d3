/*
 * Runs the boss fight as a state machine. FixedUpdate bobs the boss around initPos, then calls the
 * one PatternNN method chosen by the pattern field. Each pattern fires its actions once as step
 * crosses thresholds, guarded by step_checks flags. When a pattern ends it rewinds step, calls RNG
 * to pick a different next pattern and clears the flags with ResetChecks. The first RNG call after
 * hp falls below half switches to the transformation, pattern 5, which refills hp and swaps the
 * model for DoraSprite; after that, phase2Threshold adds waves or slows blocks. EnemyDeath clears
 * spawned objects and sets pattern 6, whose timeline grants the reward, sets flag 58 and opens
 * WarpToLibrary.
 */
using UnityEngine;

public class HarinaBehaviour : CommonEnemy
{
	[Header ("HarinaBehaviour")]
	public int pattern;
	public bool phase2Threshold;

	private float step2;
	private float step3 = 0;
	private float step4 = 0;
	private float deathSFXstep = 0;
	public GameObject WarpToLibrary;
	private int spawnCounter = 0;
	public GameObject[] WarpPoints;
	public int CurrentWarpPoint;
	public GameObject LaserSpawnPos;
	public GameObject[] JailSpawnPos;

	public SpriteRenderer DoraSprite;

	public ParticleSystem[] WarpFX;
	public ParticleSystem[] TransformFX;

	public GameObject DeathFX;

	public GameObject FaceInstance;

	public AudioClip[] frikkaSFX;

	private GameObject attack_obj_instance;
	public GameObject[] attackObjinstance;
	private GameObject attack_obj_instance2;
	private GameObject attack_obj_instance3;
	public GameObject[] attack_obj_prefab;
	public Sprite NotificationIcon;

	public GameObject BossDropPrefab;
	private GameObject BossDropInstance;

	public Animator anim;

	/// <summary>
	/// One-shot flags for the current pattern. Each timed action checks and sets its own index, so
	/// it fires once even though the pattern method runs every fixed tick.
	/// </summary>
	public bool[] step_checks;

	/// <summary>
	/// Anchor for the bobbing in FixedUpdate, which rewrites the position from it every tick.
	/// Pattern04 moves it on each warp.
	/// </summary>
	private Vector3 initPos;
	private Vector3 init_forward;
	private Vector3 dist;
	private Vector3 playerPos;
		
	private Platformer3D p3d;

	private GameObject main;

	// we can store the initial three gravity scales and apply them on demand
	private float tempGroundGravity;
	private float tempAirGravity;
	private float initAirGravity;
	private float initGroundGravity;

	private HUDMain hm;

	protected override void Awake ()
	{
		base.Awake ();

		// Flag 58 is set by Pattern06 when the boss dies, so a revisit only opens the warp and
		// removes the boss. Unity defers Destroy, so the rest of Awake still runs in this case.
		if( GameData.current.MomoEvent [58] == 1 ) {
			// activate presence properties objects
			WarpToLibrary.transform.gameObject.SetActive( true );

			// destroy self
			Destroy( this.gameObject );
		}

		p3d = MainScr.PlayerObj.GetComponent<Platformer3D> ();
		main = MainScr.MainObj;
		hm = MainScr.GameHUDObj.GetComponent<HUDMain> ();

		anim = this.GetComponent<Animator>();
		anim.Play ("Idle", -1, 0f);

		// Initial rotations of the stored positions and the walking direction
		// to know which way the boss is initated
		init_forward = transform.forward;
		initPos = this.transform.position;
		this.initAirGravity = airGravity;
		this.initGroundGravity = groundGravity;

		// Allocated before ResetChecks, which walks the whole array.
		step_checks = new bool[32];
		ResetChecks ();
	}

	// Method called from the main animator to return to idle at the end of the attack
	void AnimationEnd()
	{
	}

	protected override void SetHurtAnimation ()
	{
		//Play Hurt Animation
		if (AltHurtAnim) {
			anim.Play ("Hurt", -1, 0f);
		} else {
			anim.Play ("HurtAlt", -1, 0f);
		}
	}

	/// <summary>
	/// Clears the one-shot flags and step2 only; the face itself is left unchanged here.
	/// </summary>
	void SetHurtFace()
	{
		ResetChecks ();
	}

	/// <summary>
	/// Clears hurt, which ends the per-tick reroll that FixedUpdate does while hurt is true.
	/// </summary>
	void SetStandardFace()
	{
		int a = FaceInstance.GetComponent<FaceAnimation>().StandardFace;
		FaceInstance.GetComponent<FaceAnimation> ().SetFace (a);
		hurt = false;
	}

	/// <summary>
	/// Called whenever a pattern ends or the boss is hurt, so the next pattern starts with every
	/// flag false.
	/// </summary>
	void ResetChecks() {
		for (int i = 0; i < step_checks.Length; i++) {
			step_checks [i] = false;
		}
		step2 = 0;
	}

	void CheckDistanceToPlayer() {
		dist = this.transform.position - MainScr.PlayerObj.transform.position;
		dist.y = 0;
	}

	/// <summary>
	/// Draws an integer from 1 to 8, since the int upper bound is exclusive. Draws 1, 4 and 5 give
	/// pattern 1 (3 in 8), 3 and 6 give pattern 4, 7 and 8 give pattern 3, and 2 gives pattern 2 (1
	/// in 8). step4 is zeroed so Pattern02's clip timer starts fresh.
	/// </summary>
	void RNG() {
		step4 = 0;
		int prev = pattern;
		int rng = Random.Range(1, 9);
		if (rng == 1) {
			pattern = 1;
		} else if (rng == 2) {
			pattern = 2;
		} else if (rng == 3) {
			pattern = 4;
		} else if (rng == 4) {
			pattern = 1;
		} else if (rng == 5) {
			pattern = 1;
		} else if (rng == 6) {
			pattern = 4;
		} else if (rng == 7) {
			pattern = 3;
		} else if (rng == 8) {
			pattern = 3;
		}
		// Overrides the draw with the transformation. For max_hp 1000 the bar is 500, so hp 499
		// triggers it, and phase2Threshold keeps it from happening again.
		if (hp < Mathf.Ceil(max_hp * 50 / 100) && !phase2Threshold) {
			CanIgnoreStun = true;
			pattern = 5;
			phase2Threshold = true;
		}

		// If the generated pattern is the same as the previous, it generates again
		if (prev == pattern) {
			// The redraw compares against the pattern held on entry. When Pattern05 ends, prev is
			// 5, which the draw cannot produce, so there is no redraw then.
			RNG ();
		}
	}

	// Intro
	void Pattern00() {
		// Starts the music, the HP bar and the model, then hands over to Pattern01. Setting step
		// to -90 puts Pattern01's first threshold, step > 5, 95 units away.
		if (step > 1f) {
			MainScr.MusicControllerObj.GetComponent<MusicController>().PlaySong(38, true, true);
			BossNamesScr.bossname = "boss_10";
			BossHPBarScr.BossEnemyComponent = this.GetComponent<HarinaBehaviour>();
			BossHPBarScr.active = true;
			BossDropItem = true;
			ModelObj.transform.gameObject.SetActive(true);
			MainScr.audioHandler.PlayOneShot(source, frikkaSFX[0], AudioHandler.AudioType.SFX, false, true, 0f);
			for (int i = 0;i <  WarpFX.Length;i++) {
				WarpFX [i].Play ();
			}
			step = -90;
			pattern = 1;
		}
	}
	// Clones drop attack from above
	void Pattern01() {
		// Timeline: a warning above the boss at 5 and the clone wave at 60. In phase 1 the next
		// pattern comes at 120; phase 2 adds waves at 120 and 180 and ends at 300.
		if (step > 5f && !step_checks[0]) {
			attacking = true;
			FacePlayer ();
			WarningFxInstance = (GameObject)Instantiate (WarningFxPrefab);
			WarningFxInstance.transform.position = new Vector3 (
				this.transform.position.x,
				this.transform.position.y + 1,
				this.transform.position.z
			);
			step_checks [0] = true;
		}

		if (step > 60f && !step_checks[1]) {
			// The loop bound is redrawn on each pass as 3, 4 or 5. Passes 0 to 2 always run, pass
			// 3 needs 4 or 5, and pass 4 needs 5, so 3 to 5 clones drop above the player.
			for (int i = 0; i < Random.Range (3, 6); i++) {
				attack_obj_instance = (GameObject)Instantiate (attack_obj_prefab [0]);
				attack_obj_instance.transform.position = new Vector3 (
					MainScr.PlayerObj.transform.position.x + Random.Range(-1.5f, 1.5f),
					MainScr.PlayerObj.transform.position.y + 5.5f + Random.Range(0f, 2f),
					-113f
				);
				attack_obj_instance.GetComponent<EnemyDamage>().enemy = this;

			}
			attacking = false;
			step_checks [1] = true;
		}

		if (!phase2Threshold) {
			if (step > 120f) {
				step = 0;
				RNG ();
				ResetChecks ();
			}
		} else {
			if (step > 120f && !step_checks [2]) {
				// The bound here is drawn from 1 to 5, so each phase 2 wave drops 1 to 5 clones.
				for (int i = 0; i < Random.Range (1, 6); i++) {
					attack_obj_instance = (GameObject)Instantiate (attack_obj_prefab [0]);
					attack_obj_instance.transform.position = new Vector3 (
						MainScr.PlayerObj.transform.position.x + Random.Range (-1.5f, 1.5f),
						MainScr.PlayerObj.transform.position.y + 4.5f + Random.Range (0f, 2f),
						-101f
					);
					attack_obj_instance.GetComponent<EnemyDamage>().enemy = this;

				}
				step_checks [2] = true;
			}

			if (step > 180f && !step_checks [3]) {
				for (int i = 0; i < Random.Range (1, 6); i++) {
					attack_obj_instance = (GameObject)Instantiate (attack_obj_prefab [0]);
					attack_obj_instance.transform.position = new Vector3 (
						MainScr.PlayerObj.transform.position.x + Random.Range (-1.5f, 1.5f),
						MainScr.PlayerObj.transform.position.y + 4.5f + Random.Range (0f, 2f),
						-101f
					);
					attack_obj_instance.GetComponent<EnemyDamage>().enemy = this;

				}
				step_checks [3] = true;
			}

			if (step > 300f) {
				step = 0;
				RNG ();
				ResetChecks ();
			}
		}
	}
	// Spawn block laser on both sides of the stage
	void Pattern02() {
		// Timeline: a warning at the laser point at 5, the laser at 65, a repeating clip inside
		// the window, and the next pattern at 200. Resetting step to -120 leaves 125 units before
		// the next pattern's first action.
		if (step > 5f && !step_checks[0]) {
			attacking = true;
			WarningFxInstance = (GameObject)Instantiate (WarningFxPrefab);
			WarningFxInstance.transform.position = new Vector3 (
				LaserSpawnPos.transform.position.x,
				this.transform.position.y,
				LaserSpawnPos.transform.position.z
			);
			step_checks [0] = true;
		}

		if (step > 65f && !step_checks[1]) {
			attacking = false;
			attack_obj_instance = (GameObject)Instantiate (attack_obj_prefab [1]);
			attack_obj_instance.transform.position = new Vector3 (
				LaserSpawnPos.transform.position.x,
				LaserSpawnPos.transform.position.y,
				LaserSpawnPos.transform.position.z
			);
			attack_obj_instance.GetComponent<EnemyDamage>().enemy = this;
			step_checks [1] = true;
		}
		// step4 grows on every tick and again inside the window, so there it gains 120 per second.
		// That replays the clip about every tenth of a second-sixth, roughly 10 ticks at 60 ticks
		// per second.
		step4 += 60f * Time.deltaTime;
		if (step > 65f && step < 240f) {
			step4 += 60f * Time.deltaTime;
			if (step4 > 20f) {
				MainScr.audioHandler.PlayOneShot(source, frikkaSFX[2], AudioHandler.AudioType.SFX, false, true, 0f);
				step4 = 0;
			}
		}

		if (step > 200) {
			step = -120;
			RNG ();
			ResetChecks ();
		}
	}
	// Spawn 9 identical blocks from the jail; the first six move up,
	// the last three move down.
	void Pattern03() {
		// Warnings appear at every jail position at 5, the blocks at 65, and the next pattern at
		// 200; step -10 leaves a 15-unit gap.
		if (step > 5f && !step_checks[0]) {
			attacking = true;
			for (int i = 0; i < JailSpawnPos.Length; i++) {
				WarningFxInstance = (GameObject)Instantiate (WarningFxPrefab);
				WarningFxInstance.transform.position = new Vector3 (
					JailSpawnPos [i].transform.position.x,
					JailSpawnPos [i].transform.position.y,
					JailSpawnPos [i].transform.position.z
				);
			}
			step_checks [0] = true;
		}
		// spawn blocks and set their target positions
		if (step > 65f && !step_checks[1]) {
			attacking = false;
			// Only the first JailSpawnPos.Length entries are filled, while the assignments below
			// read indices 0 to 8. JailSpawnPos and attackObjinstance therefore need at least nine
			// entries.
			HarinaMegamanProjectile[] comp = new HarinaMegamanProjectile[512];
			for (int i = 0;i < JailSpawnPos.Length;i++) {
				attackObjinstance [i] = (GameObject)Instantiate (attack_obj_prefab [4]);
				attackObjinstance [i].transform.position = new Vector3 (
					JailSpawnPos [i].transform.position.x,
					JailSpawnPos [i].transform.position.y,
					JailSpawnPos [i].transform.position.z
				);
				attackObjinstance [i].GetComponent<EnemyDamage> ().enemy = this;
				comp [i] = attackObjinstance [i].GetComponent<HarinaMegamanProjectile> ();

				// initPos comes from the spawn position, so each target lies 15 units straight
				// above or below its own block.
				comp[i].initPos = comp[i].transform.position;
				// In phase 2 the blocks move at a quarter of the prefab's speed.
				if (phase2Threshold) {
					comp [i].speed /= 4;
				}
			}
			comp[0].finalDir = new Vector3(comp[0].initPos.x, comp[0].initPos.y + 15f, comp[0].initPos.z);
			comp[1].finalDir = new Vector3(comp[1].initPos.x, comp[1].initPos.y + 15f, comp[1].initPos.z);
			comp[2].finalDir = new Vector3(comp[2].initPos.x, comp[2].initPos.y + 15f, comp[2].initPos.z);

			comp[3].finalDir = new Vector3(comp[3].initPos.x, comp[3].initPos.y + 15f, comp[3].initPos.z);
			comp[4].finalDir = new Vector3(comp[4].initPos.x, comp[4].initPos.y + 15f, comp[4].initPos.z);
			comp[5].finalDir = new Vector3(comp[5].initPos.x, comp[5].initPos.y + 15f, comp[5].initPos.z);

			comp[6].finalDir = new Vector3(comp[6].initPos.x, comp[6].initPos.y - 15f, comp[6].initPos.z);
			comp[7].finalDir = new Vector3(comp[7].initPos.x, comp[7].initPos.y - 15f, comp[7].initPos.z);
			comp[8].finalDir = new Vector3(comp[8].initPos.x, comp[8].initPos.y - 15f, comp[8].initPos.z);
			step_checks [1] = true;
		}
		// step 200 here
		if (step > 200f) {
			step = -10;
			RNG ();
			ResetChecks ();
		}
	}
	// Shoots projectiles from her chest, then teleports
	void Pattern04() {
		// Timeline: a warning at 5, the shots at 65, the warp effect at 118, the warp at 120, and
		// the next pattern at 150.
		if (step > 5f && !step_checks[0]) {
			attacking = true;
			WarningFxInstance = (GameObject)Instantiate (WarningFxPrefab);
			WarningFxInstance.transform.position = new Vector3 (
				this.transform.position.x,
				this.transform.position.y + 1,
				this.transform.position.z
			);
			step_checks [0] = true;
		}

		if (step > 65f && !step_checks[1]) {
			attacking = false;

			// One prefab[2] object, then three prefab[3] projectiles from one start point. They
			// aim 15 units up, 15 along facingDirection.x (x - 15 when it is -1), and diagonally
			// up and ahead.
			attack_obj_instance = (GameObject)Instantiate (attack_obj_prefab [2]);
			attack_obj_instance.transform.position = new Vector3 (
				this.transform.position.x,
				this.transform.position.y + 1,
				this.transform.position.z
			);
			attack_obj_instance.GetComponent<EnemyDamage>().enemy = this;

			attack_obj_instance = (GameObject)Instantiate (attack_obj_prefab [3]);
			attack_obj_instance.transform.position = new Vector3 (
				this.transform.position.x,
				this.transform.position.y + 1,
				-113
			);
			attack_obj_instance.GetComponent<EnemyDamage>().enemy = this;
			HarinaMegamanProjectile comp = attack_obj_instance.GetComponent<HarinaMegamanProjectile> ();
			comp.initPos = comp.transform.position;
			comp.finalDir = new Vector3(comp.initPos.x, comp.initPos.y + 15f, comp.initPos.z);

			attack_obj_instance = (GameObject)Instantiate (attack_obj_prefab [3]);
			attack_obj_instance.transform.position = new Vector3 (
				this.transform.position.x,
				this.transform.position.y + 1,
				-113
			);
			attack_obj_instance.GetComponent<EnemyDamage>().enemy = this;
			HarinaMegamanProjectile comp2 = attack_obj_instance.GetComponent<HarinaMegamanProjectile> ();
			comp2.initPos = comp2.transform.position;
			comp2.finalDir = new Vector3(comp2.initPos.x + (15f * this.facingDirection.x), comp2.initPos.y, comp2.initPos.z);

			attack_obj_instance = (GameObject)Instantiate (attack_obj_prefab [3]);
			attack_obj_instance.transform.position = new Vector3 (
				this.transform.position.x,
				this.transform.position.y + 1,
				-113
			);
			attack_obj_instance.GetComponent<EnemyDamage>().enemy = this;
			HarinaMegamanProjectile comp3 = attack_obj_instance.GetComponent<HarinaMegamanProjectile> ();
			comp3.initPos = comp3.transform.position;
			comp3.finalDir = new Vector3(comp3.initPos.x + (15f * this.facingDirection.x), comp3.initPos.y + 15f, comp3.initPos.z);
			step_checks [1] = true;
		}

		// Teleports around the stage
		if (step > 118f && !step_checks [3]) {
			for (int i = 0;i <  WarpFX.Length;i++) {
				WarpFX [i].Play ();
			}
			step_checks[3] = true;
		}

		if (step > 120f && !step_checks[2]) {
			// Toggles between warp points 0 and 1; any value other than 0 leads to 0. initPos must
			// move too, because FixedUpdate rewrites the position from it and would snap the boss
			// back.
			if (CurrentWarpPoint == 0) {
				CurrentWarpPoint = 1;
				initPos = WarpPoints [CurrentWarpPoint].transform.position;
				this.transform.position = WarpPoints [CurrentWarpPoint].transform.position;
				FacePlayer ();
			} else {
				CurrentWarpPoint = 0;
				initPos = WarpPoints [CurrentWarpPoint].transform.position;
				this.transform.position = WarpPoints [CurrentWarpPoint].transform.position;
				FacePlayer ();
			}
			MainScr.audioHandler.PlayOneShot(source, frikkaSFX[0], AudioHandler.AudioType.SFX, false, true, 0f);
			for (int i = 0;i <  WarpFX.Length;i++) {
				WarpFX [i].Play ();
			}			
			step_checks [2] = true;
		}

		if (step > 150) {
			step = 0;
			RNG ();
			ResetChecks ();
		}
	}


	// Phase 2 transformation cutscene
	void Pattern05() {
		// The shake and transformation effects play at 5, then the heal to max_hp comes at 10.
		if (step > 5f && !step_checks[0]) {
			CanIgnoreStun = true;
			shake_time = 180;
			CameraScript.shakeScreen (180, 30, 0, 30);
			for (int i = 0;i <  TransformFX.Length;i++) {
				TransformFX [i].Play ();
			}
			step_checks [0] = true;
		}

		if (step > 10f && !step_checks[2]) {
			MainScr.audioHandler.PlayOneShot (source, frikkaSFX [1], AudioHandler.AudioType.SFX, false, true, 0f);
			Vector3 offset = new Vector3 (0, 1.5f, 0);
			hm.CreatePlayerHealFX (9999.ToString (), this.gameObject, this.transform.position + offset);
			hp = max_hp;
			step_checks [2] = true;
		}

		// Rewinds step to 6 and clears flag 2 so the heal repeats. spawnCounter stops this after
		// 30 rewinds, giving 31 heals before step can reach 60, and it is never reset.
		if (step > 11f && spawnCounter < 30) {
			step = 6;
			spawnCounter++;
			step_checks [2] = false;
		}
			
		// Swaps the 3D model for DoraSprite, lifts stun immunity, and hands control back to RNG.
		if (step > 60f) {
			CameraScript.shakeScreen (20, 5, 0, 30);
			MainScr.audioHandler.PlayOneShot (source, frikkaSFX [0], AudioHandler.AudioType.SFX, false, true, 0f);
			for (int i = 0; i < WarpFX.Length;i++) {
				WarpFX [i].Play ();
			}
			FacePlayer ();
			DoraSprite.transform.gameObject.SetActive (true);
			ModelObj.transform.gameObject.SetActive (false);
			CanIgnoreStun = false;
			step = -60;
			RNG ();
			ResetChecks ();
		}
	}

	void Pattern06() {
		// Timeline on dead_step: effects at 1, a clip every 20 units until 180, the reward and
		// boss flag at 180, the defeat message at 405, and the warp plus removal at 585.
		if (dead_step > 1 && !step_checks[0]) {
			soundInstance = (GameObject)Instantiate (soundPrefab);
			soundInstance.transform.position = this.transform.position;
			DeathFX.transform.gameObject.SetActive (true);
			CameraScript.shakeScreen (160, 20, 0, 30);
			step_checks [0] = true;
		}

		// Repeated death sound effect during the first 180 steps
		if (dead_step < 180) {
			deathSFXstep += 60f * Time.deltaTime;

			if (deathSFXstep > 20f) {
				MainScr.audioHandler.PlayOneShot(source, frikkaSFX[2], AudioHandler.AudioType.SFX, false, true, 0f);
				deathSFXstep = 0;
			}
		}

		if (dead_step > 180f && !step_checks [1]) {
			// BossDropItem is set true by Pattern00. When it is true, the achievement, item and
			// notification are granted.
			if (BossDropItem == true) {
				MainScr.achievementManager.SetAchievement ("ACH14");
				GameData.inventory.Add(GameData.itemDatabase.GetItem("harina"), false);
				MainScr.ItemHudObj.GetComponent<ItemHUD>().Refresh(0);
				ItemNotifications.SetNotification(MainScr.GetString("itemget_07"), NotificationIcon);
			}

			MainScr.PlayerObj.GetComponent<Platformer3D> ().ClearVelocities ();
			MainScr.audioHandler.PlayOneShot(source, frikkaSFX[3], AudioHandler.AudioType.SFX, false, true, 0f);
			CameraScript.shakeScreen (80, 6, 0, 30);
			Controller.setRumble (0.55f, 0.55f, .5f, 1);
			GameData.SetFlag (58, 1); // Kill Boss flag
			Platformer3D.AddMoney (2000f);
			ModelObj.transform.gameObject.SetActive (false);
			DoraSprite.transform.gameObject.SetActive (false);
			step_checks [1] = true;
		}
		// Shows the boss defeated message here
		if (dead_step > 405f && !step_checks [4]) {
			BossDefeatedMsg.msg = "boss_dead02";
			BossDefeatedMsg.Activate ();
			step_checks [4] = true;
		}
		if (dead_step > 585f) {
			MainScr.achievementManager.SetAchievement ("ACH16");
			WarpToLibrary.transform.gameObject.SetActive (true);
			// Clears the cutscene state that EnemyDeath set to 1.
			MainScr.sys_cutscene = 0;
			Destroy (this.gameObject);
		}
	}


	protected override void Update ()
	{
		base.Update ();
	}

	protected override void EnemyDeath ()
	{
		// The !dead guard makes this run once. It zeroes hp, removes the health bar, the warning
		// and the tracked attack objects, stops the music, and switches FixedUpdate to Pattern06.
		if (hp <= 0 && !dead) {
			hp = 0;
			invincible = true;
			if (this.HealthBarInstance != null) {
				Destroy (this.HealthBarInstance.gameObject);
			}
			if (WarningFxInstance != null) {
				Destroy (this.WarningFxInstance.gameObject);
			}
			if (attack_obj_instance != null) {
				Destroy (this.attack_obj_instance.gameObject);
			}
			for (int i = 0; i < this.attackObjinstance.Length; i++) {
				if (attackObjinstance[i] != null) {
					Destroy (this.attackObjinstance[i].transform.gameObject);
				}
			}
			soundInstance = (GameObject)Instantiate (soundPrefab);
			soundInstance.transform.position = this.transform.position;
			MainScr.audioHandler.PlayOneShot(soundInstance.GetComponent<AudioSource>(), death_sfx, AudioHandler.AudioType.SFX, false, true, 0f);
			MainScr.MusicControllerObj.GetComponent<MusicController>().currentBGM = -1;
			MainScr.MusicControllerObj.GetComponent<MusicController>().StopSong(false);
			MainScr.sys_cutscene = 1;
			BossHPBarScr.BossEnemyComponent = null;
			BossHPBarScr.active = false;
			// Clears the flags so Pattern06's checks start false.
			ResetChecks ();
			shake_time = 900;
			velocity = Vector3.zero;
			extraVelocity = Vector3.zero;
			p3d.ClearVelocities();
			pattern = 6;
			dead = true;
		}
	}

	protected override void FixedUpdate ()
	{
		base.FixedUpdate();
		if (!MainScr.isGlobalPaused()) {
			// flipX is set only when facingDirection.x equals exactly 1.
			if (facingDirection.x == 1) {
				DoraSprite.flipX = true;
			} else {
				DoraSprite.flipX = false;
			}
			// Bob: y = initPos.y - 0.1 sin(step3/30), with step3 growing 60 per second. The boss
			// swings 0.1 units either way, one cycle every 2π·30/60 ≈ 3.1 seconds.
			step3 += 60f * Time.deltaTime;
			this.transform.position = new Vector3 (initPos.x, initPos.y - (0.1f * Mathf.Sin (step3 / 30)), initPos.z);
			// While hurt stays true, every tick rerolls the pattern and removes the warning and
			// the last attack object. Pattern 5 is exempt from the reroll, so hits don't interrupt
			// the transformation.
			if (hurt && !dead) {
				if (this.pattern != 5) {
					step2 = 0;
					ResetChecks ();
					RNG ();
				}
				if (WarningFxInstance != null) {
					Destroy (this.WarningFxInstance.gameObject);
				}
				if (attack_obj_instance != null) {
					Destroy (this.attack_obj_instance.gameObject);
				}
			}

			// Pattern 5 is tested before 3 and 4, but the values are distinct, so one method runs
			// per tick.
			if (pattern == 0) {
				Pattern00 ();
			} else if (pattern == 1) {
				Pattern01 ();
			} else if (pattern == 2) {
				Pattern02 ();
			} else if (pattern == 5) {
				Pattern05 ();
			} else if (pattern == 3) {
				Pattern03 ();
			} else if (pattern == 4) {
				Pattern04 ();
			} else if (pattern == 6) {
				Pattern06 ();
			}
		}
	}
}
