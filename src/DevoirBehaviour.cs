/*
 * Runs one boss fight as a state machine inside FixedUpdate: the integer pattern picks one
 * DevoirPatternNN method per tick, and that method compares the shared step counter against
 * thresholds to start animations, spawn hitboxes and effects, then hands over to the next pattern.
 * One-shot actions inside a pattern are gated by step_checks flags, which every pattern exit
 * clears through ResetChecks so the next pattern starts clean. DevoirRNG chooses the next pattern
 * from the player's horizontal distance and the fight phase, and it never repeats the previous
 * one. Health thresholds switch on an attack buff below 70% and a second phase below 30%.
 * EnemyDeath moves control to the death sequence in pattern 7.
 */
using UnityEngine;

/// <summary>
/// Overrides CommonEnemy hooks (Awake, Update, FixedUpdate, SetHurtAnimation, EnemyDeath) and reads
/// inherited state such as step, dead_step, hp, velocity and the gravity values.
/// </summary>
public class DevoirBehaviour : CommonEnemy {

	[HeaderAttribute("Devoir Behaviour")]
	public bool Illusion;
	/// <summary>
	/// Set the first time DevoirRNG sees hp under 70% in phase 1, so the forced buff pattern 16 is
	/// chosen only once.
	/// </summary>
	bool phase2BuffCheck;
	/// <summary>
	/// When true, each buff-aware hitbox spawned below has its AttackDmg scaled by buffMultipler;
	/// DevoirRNG clears it every call once phase 2 has begun.
	/// </summary>
	public bool attackBuff;
	/// <summary>
	/// Set once in FixedUpdate when hp drops under 30%; it switches DevoirRNG to the phase 2
	/// pattern pool and changes how pattern 12 exits.
	/// </summary>
	public bool phase2Threshold;
	/// <summary>
	/// Makes the first idle (pattern 2) always continue into the jump attack instead of a random
	/// pattern.
	/// </summary>
	bool jumpedAtLeastOnce;
	/// <summary>
	/// Frame-scaled timer (60 * deltaTime per tick) used only by pattern 9 to repeat its chant
	/// sound; ResetChecks sets it back to 0.
	/// </summary>
	float step2;
	/// <summary>
	/// Set when the intro (pattern 0) finishes; the player-death dialogue in FixedUpdate fires only
	/// after this.
	/// </summary>
	public bool fightStarted;

	/// <summary>
	/// Grows by 60 * deltaTime on every unpaused tick that Devoir spends more than 6 units from
	/// initPos; it is never reset here.
	/// </summary>
	public float cornerStep;
	public GameObject FaceInstance;
	/// <summary>
	/// Afterimage trail: switched on for the jump and the long combo, with resetTimer giving its
	/// duration, and switched off in SetHurtFace.
	/// </summary>
	public AfterImage gc;
	public GameObject MiddlePivot;
	public GameObject[] Doors;
	public GameObject WarpPosInstance;
	public GameObject[] PatternWarpPositions;
	public GameObject battleWpnBone;
	public GameObject WeaponInstance;
	public GameObject offHand;
	public GameObject lockOnInstance;
	public AudioClip[] devoirSFX;
	public GameObject attack_obj_instance;
	public GameObject[] attack_obj_prefab;
	public ParticleSystem attackBuffPS;
	public ParticleSystem JumpFX;
	public ParticleSystem[] Phase2BuffFXs;
	GameObject deathFXinstance;
	public GameObject deathFXprefab;
	GameObject deathFXinstance2;
	public GameObject deathFXprefab2;
	GameObject FXinstance;
	public GameObject FXprefab;
	GameObject FXinstance2;
	public GameObject FXprefab2;
	GameObject FXinstance3;
	public GameObject FXprefab3;
	GameObject FXinstance4;
	public GameObject FXprefab4;
	public GameObject FXinstance5;
	public GameObject FXinstance6;
	public GameObject FXinstance7;

	public GameObject BrokenHorn;
	public GameObject FullHornHead;
	public GameObject BrokenHornHead;

	public GameObject DemoEndCut;

	public Sprite NotificationIcon;
	public GameObject BossDropPrefab;
	GameObject BossDropInstance;

	public Animator anim;

	/// <summary>
	/// One-shot gates for the current pattern: each index is set when its action runs so that later
	/// ticks past the same threshold skip it. There are 32 slots and the patterns use indices 0 to
	/// 4.
	/// </summary>
	bool[] step_checks;
	/// <summary>
	/// Spawn position, used in FixedUpdate as the arena centre for the cornerStep distance check.
	/// </summary>
	Vector3 initPos;
	Vector3 init_forward;
	Vector3 dist;

	Vector3 PlayerPos;
	/// <summary>
	/// Gravity values saved before the jump or backdash change them, and restored on landing or at
	/// the end of the dash.
	/// </summary>
	float tempGroundGravity;
	float tempAirGravity;
	/// <summary>
	/// Gravity as configured at Awake, restored after a hurt or death so that a pattern cut off
	/// mid-jump cannot leave gravity changed.
	/// </summary>
	float initAirGravity;
	float initGroundGravity;

	/// <summary>
	/// Set randomly to +1 or -1 at the end of the backdash; nothing in this class reads it.
	/// </summary>
	int sideDashDir;

	public float sideDashSpd;
	public float sideDashTurnSpd;

	/// <summary>
	/// Set once the player-death dialogue is queued; from then on DevoirRNG only returns idle
	/// (phase 1) or walk (phase 2).
	/// </summary>
	bool playerDeathDialogue;

	Platformer3D p3d;
	GameObject main;

	/// <summary>
	/// Current pattern index read by the dispatch in FixedUpdate. It is a serialized public field,
	/// so a value set in the inspector takes the place of the default of 2.
	/// </summary>
	public int pattern = 2;
	/// <summary>
	/// Buffed damage is Mathf.Round(AttackDmg * 1.2): for example, 10 becomes 12 and 7 becomes 8
	/// (8.4 rounded).
	/// </summary>
	float buffMultipler = 1.2f;

    /// <summary>
    /// Caches the player's Platformer3D and the main object, starts the intro animation, and
    /// records the starting position and gravities that later resets return to.
    /// </summary>
    protected override void Awake() {
        base.Awake();
		p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
		main = MainScr.MainObj;
		anim = GetComponent<Animator>();
		anim.Play("Intro1", -1, 0.00f);
		this.init_forward = transform.forward;
		this.initPos = transform.position;
		initAirGravity = airGravity;
		initGroundGravity = groundGravity;
		// Must be allocated before ResetChecks, which loops over its length.
		step_checks = new bool[32];
		ResetChecks();
	}

	void AnimationEnd () {
	}

	/// <summary>
	/// Hurt reaction animation; animID 3 keeps the animator parameter in step with the state that
	/// was played.
	/// </summary>
	protected override void SetHurtAnimation() {
		anim.Play("Hurt (3)", -1, 0.00f); 
		anim.SetInteger("animID", 3);
	}

	/// <summary>
	/// Undoes what an interrupted pattern may have left behind: it switches off the afterimage,
	/// shows the model again (the backdash hides it), restores the initial gravities and clears the
	/// step gates, then shows the hurt face.
	/// </summary>
	void SetHurtFace() {
		gc.active = false;
		ModelObj.transform.gameObject.SetActive(true);
		airGravity = initAirGravity;
		groundGravity = initGroundGravity;
		ResetChecks();
		int face = FaceInstance.GetComponent<FaceAnimation>().HurtFace;
		FaceInstance.GetComponent<FaceAnimation>().SetFace(face);
	}

	/// <summary>
	/// Clears hurt, which stops the per-tick hurt handling in FixedUpdate.
	/// </summary>
	void SetStandardFace() {
		int face = FaceInstance.GetComponent<FaceAnimation>().StandardFace;
		FaceInstance.GetComponent<FaceAnimation>().SetFace(face);
		hurt = false;
	}

	/// <summary>
	/// Every pattern exit calls this after setting the next pattern, so that the new pattern's
	/// step_checks gates start false.
	/// </summary>
	void ResetChecks() {
		for (int i=0; i<step_checks.Length; i++) {	
			step_checks[i] = false;
		}
		step2 = 0;
	}

	/// <summary>
	/// Horizontal offset from the player (y set to 0), so height differences such as jumping do not
	/// count toward the near/far split in DevoirRNG.
	/// </summary>
	void CheckDistanceToPlayer() {
		this.dist = this.transform.position - MainScr.PlayerObj.transform.position;
		this.dist.y = 0;
	}

	/// <summary>
	/// Picks the next pattern: it first applies the attack buff, then chooses from the pool for the
	/// current distance or phase, and calls itself again until the result differs from the previous
	/// pattern. After the player-death dialogue it only picks idle or walk, with no repeat check.
	/// </summary>
	void DevoirRNG() {
		if(!phase2Threshold){

			// Example: with max_hp 200 the buff starts once hp falls below 140. The same call then
			// goes on to force pattern 16 below, so the buff is already active when that pattern
			// plays its effects.
			if(this.hp < max_hp * 70 / 100 && !attackBuff) {
				attackBuffPS.Play();

				attackBuff = true;
			}
		}
		else{
			// Phase 2 has no attack buff; this runs on every call in that phase.
			attackBuffPS.Stop();
			attackBuff = false;
		}

		// Resets the heavy gravity set by the jump slam, because a new pattern is chosen here.
		gravityMultiplier = 1;

		CheckDistanceToPlayer();

		if(!playerDeathDialogue){
			// Kept so that the repeat check at the end can compare against it.
			int prev_pattern = this.pattern;

			if(!phase2Threshold){

				//far from player
				if(this.dist.sqrMagnitude > 49) {
					// Range(1, 7) yields 1 to 6. When the player is more than 7 units away, the
					// projectile (6) has a 3 in 6 chance, and jump, idle and dash have 1 in 6
					// each.
					int rand = Random.Range(1, 7);
					if(rand == 1) { pattern = 1; } //Jump attack
					else if(rand == 2) { pattern = 2; } //Idle with booster
					else if(rand == 3) { pattern = 6; } //Magic Projectile far
					else if(rand == 4) { pattern = 6; } //Magic Projectile far
					else if(rand == 5) { pattern = 6; } //Magic Projectile far
					else if(rand == 6) { pattern = 3; } //Dash

				}

				//close from player
				else if(this.dist.sqrMagnitude <= 49) {
					// Range(1, 13) yields 1 to 12. When close, projectile (6) and sword combo (5)
					// have 3 in 12 each, the horizontal slash (10) 2 in 12, and patterns 12, 4, 9
					// and 15 1 in 12 each.
					int rand = Random.Range(1, 13);
					if(rand == 1) { pattern = 6; } //Magic Projectile far
					else if(rand == 2) { pattern = 12; } //Diagonal Sword Attack
					else if(rand == 3) { pattern = 4; } //Dash Defensive
					else if(rand == 4) { pattern = 5; } //Sword Attack Combo
					else if(rand == 5) { pattern = 5; } //Sword Attack Combo
					else if(rand == 6) { pattern = 10; } //Horizontal Sword
					else if(rand == 7) { pattern = 10; } //Horizontal Sword Attack
					else if(rand == 8) { pattern = 9; } //Chanting Stance Sword Attack
					else if(rand == 9) { pattern = 5; } //Sword Attack Combo
					else if(rand == 10) { pattern = 6; } //Magic Projectile far
					else if(rand == 11) { pattern = 6; } //Magic Projectile far
					else if(rand == 12) { pattern = 15; } //Sword Attack Combo Long
				}

				// Overrides whatever was rolled above. Because phase2BuffCheck is set here,
				// pattern 16 is never chosen again, so it cannot trigger the repeat reroll.
				if(hp < max_hp*70/100 && !phase2BuffCheck) {
					pattern = 16;
					phase2BuffCheck = true;
				}
			}
			else{

				// The phase 2 pool has only walk (14), sword (12) and hurt magic (13), each with a
				// 2 in 6 chance.
				int rand = Random.Range(1, 7);
				if (rand == 1) { pattern = 14; } //Walk
				else if(rand == 2) { pattern = 12; } //Sword Attack
				else if(rand == 3) { pattern = 13; } //Hurt Magic
				else if(rand == 4) { pattern = 13; } //Hurt Magic
				else if(rand == 5) { pattern = 12; } //Sword Attack
				else if(rand == 6) { pattern = 14; } //Walk
			}

			//Patterns are not allowed to repeat themselves
			if(pattern == prev_pattern) {
				// The nested call reads the same repeated value as its prev_pattern and rolls
				// again, continuing until the pattern changes.
				DevoirRNG ();
			}
		}
		else{
			// After the player has died Devoir only idles or walks; a repeat is allowed here
			// because there is nothing to reroll.
			if(!phase2Threshold){
				pattern = 2; //idle
			}
			else{
				pattern = 14; //walk
			}
		}
	}

	/// <summary>
	/// Intro state: on the first tick past step 1 it closes the arena, registers this enemy with
	/// the boss health bar and moves to idle.
	/// </summary>
	void DevoirPattern00() {
		if(step > 1){

			// Locks the camera and enables every assigned door, so the player is held in the arena
			// until the death sequence reverses both.
			MainScr.CamMotherObj.GetComponent<CameraScript2D>().lockToQuadrants = true;
			for (int i = 0; i < Doors.Length; i++) {
				if (Doors[i] != null) {
					Doors[i].transform.gameObject.SetActive(true);
				}
			}
			if(!Illusion){
				BossNamesScr.bossname = "boss_03";
			}
			else{
				BossNamesScr.bossname = "boss_03b";
			}
			// The boss HP bar reads from this component until EnemyDeath clears it.
			BossHPBarScr.BossEnemyComponent = GetComponent<DevoirBehaviour>();
			BossHPBarScr.active = true;

			BossDropItem = true;
			fightStarted = true;

			step = 0;
			// step is set to 0 so that idle's thresholds count from the start.
			pattern = 2;
		}
	}

	/// <summary>
	/// Jump slam: crouch from step 5, launch at step 25 with low gravity while accelerating toward
	/// the facing side until step 70, then slam down. The landing hitbox and the switch to pattern
	/// 8 happen in FixedUpdate once grounded.
	/// </summary>
	void DevoirPattern01() {
		float changeAttackTimeAt = 70;

		if (step > 5 && !step_checks[0]) {
			FacePlayer ();
			CanIgnoreStun = true;
			anim.Play("JumpPrepare", -1, 0.00f);

			anim.SetInteger("animID", 12);
			step_checks [0] = true;
		}
		// Saves the current gravities before lowering them; the landing code in FixedUpdate
		// restores these saved values.
		if (step > 25 && !step_checks[1]) {
			gc.active = true;
			gc.resetTimer = 60;

			tempAirGravity = airGravity;
			tempGroundGravity = groundGravity;
			airGravity = 0.1f;
			groundGravity = 0;

			// Upward launch; afterwards, in the 25 to 70 window, each tick adds 1.85 * facing to x
			// speed and 0.35 to y.
			velocity.y = 55;

			JumpFX.Play();

			MainScr.audioHandler.PlayOneShot(source, devoirSFX[1], AudioHandler.AudioType.SFX, false, true);
			step_checks [1] = true;
		}
		// Exclusive bounds, so no acceleration is applied on the launch or slam ticks.
		if(step > 25 && step < changeAttackTimeAt){
			velocity.x += 1.85f * facingDirection.x;
			velocity.y += 0.35f;
		}
		// Puts initial gravity back and multiplies it by 500 with a -2500 vertical speed, so the
		// slam reaches the ground almost at once; gravityMultiplier returns to 1 in pattern 8 or
		// DevoirRNG.
		if (step > changeAttackTimeAt && !step_checks[2]) {
			anim.Play("JumpAttack", -1, 0.00f);
			attacking = true;
			gravityMultiplier = 500;
			airGravity = initAirGravity;
			groundGravity = initGroundGravity;

			velocity.y = -2500;

			step_checks [2] = true;
		}
	}

	/// <summary>
	/// Recovery after the jump slam, entered only from the landing code in FixedUpdate.
	/// </summary>
	void DevoirPattern08() {
		if (step > 20 && !step_checks[1]) {
			CanIgnoreStun = false;
			gravityMultiplier = 1;
			anim.Play("SwordPull",-1,0.00f);
			step_checks [1] = true;
		}
		if (step > 80) {

			anim.SetInteger("animID", 1);

			// A negative step adds 30 ticks of waiting before the next pattern's thresholds
			// (mostly step > 5) are reached.
			step = -30;
			DevoirRNG();
			ResetChecks();
		}
	} 

	/// <summary>
	/// Idle: from step 5 it keeps turning toward the player and holds the idle animation, then
	/// picks the next pattern after step 120.
	/// </summary>
	void DevoirPattern02() {
		if(step > 5){
			FacePlayer ();
			// Plays the state only when animID differs, so the idle loop is not restarted every
			// tick.
			if (anim.GetInteger ("animID") != 1) {
				anim.Play ("Idle (1)", -1, 0.00f); 
				anim.SetInteger("animID", 1);
			}
		}

		if (step > 120 && !step_checks [0]) {
			velocity.x = 0;
			step = 0;
			// The first idle always leads into the jump, whatever the distance to the player.
			if(!jumpedAtLeastOnce){
				pattern = 1;
				jumpedAtLeastOnce = true;
			} else{
				DevoirRNG();
			}
			step_checks [0] = true;
			ResetChecks();
		}
	}

	/// <summary>
	/// Dash: runs toward the player from step 5 to 60, gaining 1.5 * facing of x speed per tick,
	/// then stops and thrusts once, and leaves after step 175.
	/// </summary>
	void DevoirPattern03() {
		if (step > 5 && step < 60) {
			FacePlayer ();
			if (anim.GetInteger ("animID") != 2) {
				anim.Play ("Run (2)", -1, 0.00f); 
				anim.SetInteger("animID", 2);
			}
			// Both bounds are exclusive, so nothing happens on the tick where step equals exactly
			// 60.
			this.velocity.x += 1.5f * facingDirection.x;
		}

		if (step > 60 && !step_checks[0]) {
			velocity.x = 0;
			if (anim.GetInteger ("animID") != 19) {
				anim.Play ("Thrust (19)", -1, 0.00f);
				anim.SetInteger ( "animID", 19);
			}
			// The thrust hitbox is parented to Devoir so it moves with the body, and yawed 90 *
			// facing degrees so it points the way Devoir faces.
			this.attack_obj_instance = GameObject.Instantiate (this.attack_obj_prefab [6]) as GameObject;
			this.attack_obj_instance.transform.position = this.transform.position;
			this.attack_obj_instance.transform.SetParent (this.transform, true);
			// Example: facing.x of -1 gives a -90 degree yaw, which mirrors the hitbox to the
			// left.
			this.attack_obj_instance.transform.rotation = Quaternion.Euler (0, 90 * facingDirection.x, 0);
			this.attack_obj_instance.GetComponent<EnemyDamage>().enemy = base.GetComponent<CommonEnemy>();
			// Applies the buff to this single hitbox only, since it was just instantiated from the
			// prefab.
			if (attackBuff) {
				var h = attack_obj_instance.GetComponent<EnemyDamage>();
				h.enemy = base.GetComponent<CommonEnemy>();
				h.AttackDmg = (int)Mathf.Round ( h.AttackDmg * buffMultipler);
			}
			step_checks [0] = true;
		}
		// Sets the idle animation before choosing, so patterns that do not play their own state
		// start from idle.
		if (step > 175) {
			if (anim.GetInteger ("animID") != 1) {
				anim.Play("Idle (1)", -1, 0.00f);
				anim.SetInteger("animID", 1);
			}
			step = 0;
			DevoirRNG();
			ResetChecks();
		}
	} 

	/// <summary>
	/// Phase 2 walk: creeps toward the player at +0.05 * facing of x speed per tick after step 5,
	/// and picks again after step 500. Entries from patterns 12 and 13 start from a negative step,
	/// which makes the walk longer.
	/// </summary>
	void DevoirPattern14() {
		if(step > 5){
			FacePlayer ();
			if (anim.GetInteger ("animID") != 15) {
				anim.Play ("HurtWalk (15)", -1, 0.00f); 
				anim.SetInteger("animID", 15);
			}
			this.velocity.x += 0.05f * facingDirection.x;
		}

		if (step > 500 && !step_checks[0]) {
			velocity.x = 0;
			step = 0;
			DevoirRNG();
			step_checks [0] = true;
			ResetChecks();
		}
	} 


	/// <summary>
	/// Backdash: after step 5 it hides the model and leaps away from the player under reduced
	/// gravity, shows the model again at step 30, restores gravity and stops at step 35, and picks
	/// the next pattern at step 40.
	/// </summary>
	void DevoirPattern04() { //dash
		if (step > 5 && !step_checks[0]) {
			tempAirGravity = airGravity;
			tempGroundGravity = groundGravity;

			FacePlayer();
			// Integer arithmetic: 5000 * 1 / 1000 is 5.
			airGravity = 5000 * 1 / 1000;
			groundGravity = 0;
			MainScr.audioHandler.PlayOneShot(source, devoirSFX[0], AudioHandler.AudioType.SFX, false, true);
            // The model stays hidden until step 30, so only the two particle effects show during
            // the first part of the leap.
            ModelObj.transform.gameObject.SetActive(false);
			this.FXinstance6.GetComponent<ParticleSystem>().Play();
			this.FXinstance7.GetComponent<ParticleSystem>().Play();

			// FacePlayer runs first, so the negative x speed of -50 * facing moves Devoir away
			// from the player, with a small upward 4.
			this.velocity = new Vector3 (-50 * facingDirection.x, 4 * 1, 0);
			anim.Play("Backdash (7)", -1, 0.00f);
			anim.SetInteger("animID", 7);
			step_checks [0] = true;
		}
		// Separate gates let the reappearance, the stop and the exit each run once, even if
		// several thresholds are passed on the same tick.
		if (step > 30 && !step_checks[4]) {
			this.ModelObj.transform.gameObject.SetActive(true);
			step_checks [4] = true;
		}
		// Restores the gravities saved at step 5 and zeroes x speed.
		if (step > 35 && !step_checks[1]) {
			airGravity = tempAirGravity;
			groundGravity = tempGroundGravity;
			this.velocity.x = 0 * facingDirection.x;
			step_checks [1] = true;
		}
		// Stops new particles from FXinstance6 only; particles already emitted play out.
		if (step > 40 && !step_checks[2]) {
			this.FXinstance6.GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmitting);

			// Range(1, 3) yields 1 or 2, which maps to +1 or -1.
			int rand = Random.Range (1, 3);
			if (rand == 1) {
				sideDashDir = 1;
			} else {
				sideDashDir = -1;
			}
			int temp = Random.Range (1, 5);
			// Resetting step here means the exit at step 80 runs only if this exit at step 40 has
			// not already run.
			step = 0;
			DevoirRNG();
			step_checks[2] = true;
			ResetChecks();
		}

		if (step > 80 && !step_checks[3]) {
			anim.SetInteger("animID", 1);
			step = 0;
			DevoirRNG();
			step_checks [3] = true;
			ResetChecks();
		}
	} 


	/// <summary>
	/// Two-hit combo: shows a warning at step 5, the first slash hitbox at step 20, a re-aim just
	/// before 65, the second slash at 65, and ends at 105.
	/// </summary>
	void DevoirPattern05() {
		float AttackStart = 20;
		float AttackEnd = 45;

		if (step > 5 && !step_checks[0]) {
			FacePlayer ();
			attacking = true;
			// Warning effect spawned 1 unit above Devoir's position; EnemyDeath and the hurt block
			// destroy it if it is still alive.
			this.WarningFxInstance = GameObject.Instantiate (this.WarningFxPrefab);
			this.WarningFxInstance.transform.position = new Vector3 (this.transform.position.x, this.transform.position.y + 1, this.transform.position.z);
			step_checks [0] = true;
		}
			
		// Stops movement, plays the first slash and spawns its hitbox.
		if (step > AttackStart && !step_checks[2]) {
			FacePlayer ();
			this.velocity = new Vector3(0, 0, 0);
			if (anim.GetInteger ("animID") != 5) {
				anim.Play ("Slash1 (5)", -1, 0.00f); 
				anim.SetInteger("animID", 5);
			}
			this.attack_obj_instance = GameObject.Instantiate (this.attack_obj_prefab [0]) as GameObject;
			this.attack_obj_instance.transform.position = this.transform.position;
			this.attack_obj_instance.transform.SetParent (this.transform, true);
			this.attack_obj_instance.transform.rotation = Quaternion.Euler (0, 90 * facingDirection.x, 0);
			this.attack_obj_instance.GetComponent<EnemyDamage>().enemy = base.GetComponent<CommonEnemy>();

			float d = facingDirection.x;
			Vector3 temp = this.attack_obj_instance.transform.GetChild (0).transform.localRotation.eulerAngles;
			// eulerAngles returns 0 to 360 degrees, so Sign(temp.x) is 1 and x becomes its own
			// value times facing. Example: a child tilt of 30 with facing -1 becomes -30, which
			// mirrors the tilt for a hit to the left.
			temp.x = temp.x * Mathf.Sign (temp.x) * d;

			this.attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler (temp);
			if (attackBuff) {
				var h = attack_obj_instance.GetComponent<EnemyDamage>();
				h.enemy = base.GetComponent<CommonEnemy>();
				h.AttackDmg = (int)Mathf.Round ( h.AttackDmg * buffMultipler);
			}
			step_checks [2] = true;
		}
		// With AttackStart 20 and AttackEnd 45 this window is between 63 and 65 (both exclusive),
		// turning Devoir toward the player just before the second slash.
		if (step > AttackStart + AttackEnd - 2 && step < AttackStart + AttackEnd - 1) {
			FacePlayer ();
		}
		// The second slash uses prefab 3 and the same mirroring and buff as the first.
		if (step > AttackStart + AttackEnd && !step_checks[1]) {
			if (anim.GetInteger ("animID") != 6) {
				anim.Play ("Slash2 (6)", -1, 0.00f); 
				anim.SetInteger("animID", 6);
			}
			this.attack_obj_instance = GameObject.Instantiate (this.attack_obj_prefab [3]) as GameObject;
			this.attack_obj_instance.transform.position = this.transform.position;
			this.attack_obj_instance.transform.SetParent (this.transform, true);
			this.attack_obj_instance.transform.rotation = Quaternion.Euler (0, 90 * facingDirection.x, 0);
			this.attack_obj_instance.GetComponent<EnemyDamage>().enemy = base.GetComponent<CommonEnemy>();

			float d2 = facingDirection.x;
			Vector3 temp2 = this.attack_obj_instance.transform.GetChild (0).transform.localRotation.eulerAngles;
			temp2.x = temp2.x * Mathf.Sign (temp2.x) * d2;

			this.attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler (temp2);
			if (attackBuff) {
				var h = attack_obj_instance.GetComponent<EnemyDamage>();
				h.enemy = base.GetComponent<CommonEnemy>();
				h.AttackDmg = (int)Mathf.Round ( h.AttackDmg * buffMultipler);
			}
			step_checks [1] = true;
		}
			
		// Ends at step 105; the -20 restart delays the next pattern's first actions.
		if (step > AttackStart + AttackEnd + 40) {
			attacking = false; //because we're finishing our combo

			anim.SetInteger("animID", 1);

			// Negative restart: the next pattern's step > 5 gates start 25 ticks after this point.
			step = -20;
			DevoirRNG();
			ResetChecks();
		}
	}

	/// <summary>
	/// Long combo: slash at 20, second slash at 65, thrust at 110, slash again at 200, and exit at
	/// 375 (20 + 45 + 110 + 200). The thrust and final slash are timed from the pattern's start,
	/// not summed.
	/// </summary>
	void DevoirPattern15() {
		float AttackStart = 20;
		float AttackStart1 = 45;
		float beforeThrust = 110;
		// Also used as the afterimage duration, so the trail lasts from the first slash until
		// about the last one.
		float beforeAxe = 200;

		if (step > 5 && !step_checks[0]) {
			FacePlayer ();
			attacking = true;
			this.WarningFxInstance = GameObject.Instantiate (this.WarningFxPrefab);
			this.WarningFxInstance.transform.position = new Vector3 (this.transform.position.x, this.transform.position.y + 1, this.transform.position.z);
			step_checks [0] = true;

		}
			
		if (step > AttackStart && !step_checks[1]) {
			FacePlayer ();
			gc.active = true;
			// Afterimage runs for 200 of the timer's units, starting from the first slash.
			gc.resetTimer = beforeAxe;
			this.velocity = new Vector3(0, 0, 0);
			if (anim.GetInteger ("animID") != 5) {
				anim.Play ("Slash1 (5)", -1, 0.00f); 
				anim.SetInteger("animID", 5);
			}
			this.attack_obj_instance = GameObject.Instantiate (this.attack_obj_prefab [0]) as GameObject;
			this.attack_obj_instance.transform.position = this.transform.position;
			this.attack_obj_instance.transform.SetParent (this.transform, true);
			this.attack_obj_instance.transform.rotation = Quaternion.Euler (0, 90 * facingDirection.x, 0);
			this.attack_obj_instance.GetComponent<EnemyDamage>().enemy = base.GetComponent<CommonEnemy>();

			float d = facingDirection.x;
			Vector3 temp = this.attack_obj_instance.transform.GetChild (0).transform.localRotation.eulerAngles;
			temp.x = temp.x * Mathf.Sign (temp.x) * d;

			this.attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler (temp);
			if (attackBuff) {
				var h = attack_obj_instance.GetComponent<EnemyDamage>();
				h.enemy = base.GetComponent<CommonEnemy>();
				h.AttackDmg = (int)Mathf.Round ( h.AttackDmg * buffMultipler);
			}
			step_checks [1] = true;
		}
		if (step > AttackStart + AttackStart1 && !step_checks[2]) {
			FacePlayer ();
			if (anim.GetInteger ("animID") != 6) {
				anim.Play ("Slash2 (6)", -1, 0.00f); 
				anim.SetInteger("animID", 6);
			}
			this.attack_obj_instance = GameObject.Instantiate (this.attack_obj_prefab [3]) as GameObject;
			this.attack_obj_instance.transform.position = this.transform.position;
			this.attack_obj_instance.transform.SetParent (this.transform, true);
			this.attack_obj_instance.transform.rotation = Quaternion.Euler (0, 90 * facingDirection.x, 0);
			this.attack_obj_instance.GetComponent<EnemyDamage>().enemy = base.GetComponent<CommonEnemy>();

			float d2 = facingDirection.x;
			Vector3 temp2 = this.attack_obj_instance.transform.GetChild (0).transform.localRotation.eulerAngles;
			temp2.x = temp2.x * Mathf.Sign (temp2.x) * d2;

			this.attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler (temp2);
			if (attackBuff) {
				var h = attack_obj_instance.GetComponent<EnemyDamage>();
				h.enemy = base.GetComponent<CommonEnemy>();
				h.AttackDmg = (int)Mathf.Round ( h.AttackDmg * buffMultipler);
			}
			step_checks [2] = true;
		}
		if (step > beforeThrust && !step_checks[3]) {
			FacePlayer ();
			if (anim.GetInteger ("animID") != 19) {
				anim.Play ("Thrust (19)", -1, 0.00f); 
				anim.SetInteger("animID", 19);
			}
			this.attack_obj_instance = GameObject.Instantiate (this.attack_obj_prefab [6]) as GameObject;
			this.attack_obj_instance.transform.position = this.transform.position;
			this.attack_obj_instance.transform.SetParent (this.transform, true);
			this.attack_obj_instance.transform.rotation = Quaternion.Euler (0, 90 * facingDirection.x, 0);
			this.attack_obj_instance.GetComponent<EnemyDamage>().enemy = base.GetComponent<CommonEnemy>();
			if (attackBuff) {
				var h = attack_obj_instance.GetComponent<EnemyDamage>();
				h.enemy = base.GetComponent<CommonEnemy>();
				h.AttackDmg = (int)Mathf.Round ( h.AttackDmg * buffMultipler);
			}
			step_checks [3] = true;
		}
		// Repeats the first slash (prefab 0) with its x-tilt mirrored again for the current
		// facing.
		if (step > beforeAxe && !step_checks[4]) {
			FacePlayer ();
			if (anim.GetInteger ("animID") != 5) {
				anim.Play ("Slash1 (5)", -1, 0.00f); 
				anim.SetInteger("animID", 5);
			}
			this.attack_obj_instance = GameObject.Instantiate (this.attack_obj_prefab [0]) as GameObject;
			this.attack_obj_instance.transform.position = this.transform.position;
			this.attack_obj_instance.transform.SetParent (this.transform, true);
			this.attack_obj_instance.transform.rotation = Quaternion.Euler (0, 90 * facingDirection.x, 0);
			this.attack_obj_instance.GetComponent<EnemyDamage>().enemy = base.GetComponent<CommonEnemy>();

			float d3 = facingDirection.x;
			Vector3 temp3 = this.attack_obj_instance.transform.GetChild (0).transform.localRotation.eulerAngles;
			temp3.x = temp3.x * Mathf.Sign (temp3.x) * d3;

			this.attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler (temp3);
			if (attackBuff) {
				var h = attack_obj_instance.GetComponent<EnemyDamage>();
				h.enemy = base.GetComponent<CommonEnemy>();
				h.AttackDmg = (int)Mathf.Round ( h.AttackDmg * buffMultipler);
			}
			step_checks [4] = true;
		}

		// Exits at step 375, well after the last hitbox at 200.
		if (step > AttackStart + AttackStart1 + beforeThrust + beforeAxe) {
			attacking = false; //because we're finishing our combo

			anim.SetInteger("animID", 1);

			step = 0;
			DevoirRNG();
			ResetChecks();
		}
	}

	/// <summary>
	/// Ground projectile: at step 5 it stores the player's position, then spawns four strikes at
	/// steps 45, 50, 55 and 60, each one unit farther past that stored spot on the side Devoir
	/// faces.
	/// </summary>
	void DevoirPattern06() {
		float AttackStart = 45;

		if (step > 5 && !step_checks[0]) {
			FacePlayer ();
			// Snapshot taken at step 5; the strikes aim here even if the player moves during the
			// 40-step wind-up.
			PlayerPos = MainScr.PlayerObj.transform.position;
			if (anim.GetInteger ("animID") != 10) {
				anim.Play ("Magic1 (10)", -1, 0.00f); 
				anim.SetInteger("animID", 10);
			}
			this.WarningFxInstance = GameObject.Instantiate (this.WarningFxPrefab);
			this.WarningFxInstance.transform.position = new Vector3 (this.transform.position.x, this.transform.position.y + 1, this.transform.position.z);
			velocity = new Vector3(0, 0, 0);
			attacking = true;
			step_checks [0] = true;
		}

		// Example: stored x 10 with facing +1 puts the strikes at x 10, 11, 12 and 13. They use
		// Devoir's y and the player's z, and the buff is not applied to these hitboxes.
		if (step > AttackStart && !step_checks[1]) {
			anim.SetInteger("animID", 1);
			CameraScript.shakeScreen (20, 10, 0, 30);
			int spacing = 0;
			attack_obj_instance = GameObject.Instantiate (attack_obj_prefab [1]) as GameObject;
			// With spacing 0 the first strike lands exactly at the stored player x.
			attack_obj_instance.transform.position = new Vector3 (PlayerPos.x + (spacing) * facingDirection.x, this.transform.position.y, PlayerPos.z);
			attack_obj_instance.GetComponent<EnemyDamage>().enemy = base.GetComponent<CommonEnemy>();
			step_checks[1] = true;
		}
		if (step > AttackStart + 5 && !step_checks[2]) {
			CameraScript.shakeScreen (20, 10, 0, 30);
			Vector3 sideWays = Vector3.Cross (this.transform.forward, Vector3.up).normalized;
			int spacing = 1;
			attack_obj_instance = GameObject.Instantiate (attack_obj_prefab [1]) as GameObject;
			attack_obj_instance.transform.position = new Vector3 (PlayerPos.x + (spacing) * facingDirection.x, this.transform.position.y, PlayerPos.z);
			attack_obj_instance.GetComponent<EnemyDamage>().enemy = base.GetComponent<CommonEnemy>();
			step_checks[2] = true;
		}
		if (step > AttackStart + 10 && !step_checks[3]) {
			CameraScript.shakeScreen (20, 10, 0, 30);
			Vector3 sideWays = Vector3.Cross (this.transform.forward, Vector3.up).normalized;
			int spacing = 2;
			attack_obj_instance = GameObject.Instantiate (attack_obj_prefab [1]) as GameObject;
			attack_obj_instance.transform.position = new Vector3 (PlayerPos.x + (spacing) * facingDirection.x, this.transform.position.y, PlayerPos.z);
			attack_obj_instance.GetComponent<EnemyDamage>().enemy = base.GetComponent<CommonEnemy>();
			step_checks[3] = true;
		}
		// Last strike: attacking is cleared here, before the exit.
		if (step > AttackStart + 15 && !step_checks[4]) {
			attacking = false;
			CameraScript.shakeScreen (20, 10, 0, 30);
			Vector3 sideWays = Vector3.Cross (this.transform.forward, Vector3.up).normalized;
			int spacing = 3;
			attack_obj_instance = GameObject.Instantiate (attack_obj_prefab [1]) as GameObject;
			attack_obj_instance.transform.position = new Vector3 (PlayerPos.x + (spacing) * facingDirection.x, this.transform.position.y, PlayerPos.z);
			attack_obj_instance.GetComponent<EnemyDamage>().enemy = base.GetComponent<CommonEnemy>();
			step_checks[4] = true;
		}

		// Exits at step 75 with a 5-step negative restart.
		if (step > AttackStart + 30) {
			step = -5;
			DevoirRNG();
			ResetChecks();
		}
	}

	/// <summary>
	/// Single slash shared by both phases: warning at 5, slash at 20, exit at 60.
	/// </summary>
	void DevoirPattern12() {
		float AttackStart = 20;
		float AttackStart1 = 45;

		if (step > 5 && !step_checks[0]) {
			FacePlayer ();
			attacking = true;
			this.WarningFxInstance = GameObject.Instantiate (this.WarningFxPrefab);
			this.WarningFxInstance.transform.position = new Vector3 (this.transform.position.x, this.transform.position.y + 1, this.transform.position.z);
			step_checks [0] = true;
		}

		if (step > AttackStart && !step_checks[2]) {
			FacePlayer ();
			this.velocity = new Vector3(0, 0, 0);
			if (anim.GetInteger ("animID") != 5) {
				anim.Play ("Slash1 (5)", -1, 0.00f); 
				anim.SetInteger("animID", 5);
			}
			this.attack_obj_instance = GameObject.Instantiate (this.attack_obj_prefab [0]) as GameObject;
			this.attack_obj_instance.transform.position = this.transform.position;
			this.attack_obj_instance.transform.SetParent (this.transform, true);
			this.attack_obj_instance.transform.rotation = Quaternion.Euler (0, 90 * facingDirection.x, 0);
			this.attack_obj_instance.GetComponent<EnemyDamage>().enemy = base.GetComponent<CommonEnemy>();

			float d = facingDirection.x;
			Vector3 temp = this.attack_obj_instance.transform.GetChild (0).transform.localRotation.eulerAngles;
			temp.x = temp.x * Mathf.Sign (temp.x) * d;

			this.attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler (temp);
			if (attackBuff) {
				var h = attack_obj_instance.GetComponent<EnemyDamage>();
				h.enemy = base.GetComponent<CommonEnemy>();
				h.AttackDmg = (int)Mathf.Round ( h.AttackDmg * buffMultipler);
			}
			step_checks [2] = true;
		}
			
		// In phase 1 it picks normally. In phase 2 it always goes to walk, starting at -180, which
		// gives a pause of about 185 steps before the walk's step > 5 actions begin.
		if (step > AttackStart + 40) {
			attacking = false; //because we're finishing our combo

			anim.SetInteger("animID", 1);

			if(!phase2Threshold){
				step = -5;
				DevoirRNG();
			}
			else{
				step = -180;
				pattern = 14;
			}
			ResetChecks();
		}
	}

	/// <summary>
	/// Phase 2 hurt magic: it plays a long cast and a warning but spawns no hitbox here. It
	/// switches animation to ID 17 after step 185 and goes to walk after step 200, with a 90-step
	/// negative restart.
	/// </summary>
	void DevoirPattern13() {
		if (step > 5 && !step_checks[0]) {
			FacePlayer ();
			PlayerPos = MainScr.PlayerObj.transform.position;
			if (anim.GetInteger ("animID") != 16) {
				anim.Play ("HurtMagic (16)", -1, 0.00f); 
				anim.SetInteger("animID", 16);
			}
			this.WarningFxInstance = GameObject.Instantiate (this.WarningFxPrefab);
			this.WarningFxInstance.transform.position = new Vector3 (this.transform.position.x, this.transform.position.y + 1, this.transform.position.z);
			velocity = new Vector3(0, 0, 0);
			step_checks [0] = true;
		}

		// Only the animator parameter changes; the state transition is left to the controller.
		if (step > 185 && !step_checks[1]) {
			anim.SetInteger("animID", 17);
			step_checks[1] = true;
		}

		if (step > 200) {
			step = -90;
			pattern = 14;
			ResetChecks();
		}
	}

	/// <summary>
	/// Chanting sword: a 1 in 3 chance to cancel at step 5. Otherwise it chants from step 6 to 180
	/// with shaking and repeating sound, shows an off-hand effect at 180, releases a large hitbox
	/// at 240, idles from 260 and backdashes at 320.
	/// </summary>
	void DevoirPattern09() {
		if (step > 5 && !step_checks[0]) {
			// Range(1, 4) yields 1 to 3; a 1 cancels and picks a new pattern, leaving step at 0,
			// so nothing later in this method fires on this tick.
			int rand = UnityEngine.Random.Range(1,4);
			if (rand == 1) {
				step = 0;
				DevoirRNG ();
				ResetChecks ();
			} else {
				attacking = true;
				if (anim.GetInteger ("animID") != 12) {
					anim.Play ("Magic2 (12)", -1, 0.00f);
					anim.SetInteger ("animID", 12);
				}
				FXinstance = GameObject.Instantiate (FXprefab);
				FXinstance.transform.position = this.transform.position;
				// Widens how far the chant can be heard; the exit and the hurt block both set it
				// back to 20.
				source.maxDistance = 110;
				step_checks [0] = true;
			}
		}

		// Exclusive bounds: the shake and step2 run only between steps 6 and 180.
		if (step > 6 && step < 180) {
			CameraScript.shakeScreen (5, 50, 0, 30);
			step2 += (Time.deltaTime * 60);
		}
		// The chant sound plays when step2 passes 6. step2 then wraps after 10 and reopens the
		// gate, so the sound repeats about every 10 step2 units.
		if (step2 > 6 && !step_checks [3]  && step < 180) {
			MainScr.audioHandler.PlayOneShot(source, devoirSFX[2], AudioHandler.AudioType.SFX, false, true);
			step_checks [3] = true;
		}
		if (step2 > 10) {
			step2 = 0;
			step_checks [3] = false;
		}
		if (step > 180 && !step_checks[2]) {
			FXinstance2 = GameObject.Instantiate (FXprefab2);
			FXinstance2.transform.position = this.offHand.transform.position;
			step_checks [2] = true;
		}
		// The release hitbox is placed at Devoir's position without a parent, so it stays put if
		// Devoir moves.
		if (step > 240 && !step_checks [1]) {
			attack_obj_instance = GameObject.Instantiate (attack_obj_prefab [5]) as GameObject;
			attack_obj_instance.transform.position = this.transform.position;
			EnemyDamage et = attack_obj_instance.GetComponent<EnemyDamage> ();
			et.enemy = base.GetComponent<CommonEnemy>();
			if (attackBuff) {
				et.AttackDmg = (int)Mathf.Round ( et.AttackDmg * buffMultipler);
			}
			attacking = false;
			MainScr.audioHandler.PlayOneShot(source, devoirSFX[4], AudioHandler.AudioType.SFX, false, true);
			CameraScript.shakeScreen (100, 6, 0, 30);
			step_checks [1] = true;
		}

		if (step > 260) {
			anim.SetInteger ("animID", 1);
		}

		// Restores the audio range and moves straight into the backdash (pattern 4), skipping
		// DevoirRNG.
		if (step > 320) {
			source.maxDistance = 20;
			step = -10;
			pattern = 4;
			ResetChecks();
		}
	}

	/// <summary>
	/// Horizontal slash: warning, slash animation and hitbox at once from step 5, then a backdash
	/// (pattern 4) after step 85.
	/// </summary>
	void DevoirPattern10() {
		if (step > 5 && !step_checks[0]) {
			FacePlayer ();
			this.WarningFxInstance = GameObject.Instantiate (this.WarningFxPrefab);
			this.WarningFxInstance.transform.position = new Vector3 (this.transform.position.x, this.transform.position.y + 1, this.transform.position.z);
			velocity = new Vector3(0, 0, 0);
			attacking = true;
			if (anim.GetInteger ("animID") != 13) {
				anim.Play ("Slash3 (13)", -1, 0.00f); 
				anim.SetInteger ( "animID", 13);
			}
			// Uses the same yaw and x-tilt mirroring as the other slashes, with prefab 4.
			this.attack_obj_instance = GameObject.Instantiate (this.attack_obj_prefab [4]) as GameObject;
			this.attack_obj_instance.transform.position = this.transform.position;
			this.attack_obj_instance.transform.SetParent (this.transform, true);
			this.attack_obj_instance.transform.rotation = Quaternion.Euler (0, 90 * facingDirection.x, 0);
			this.attack_obj_instance.GetComponent<EnemyDamage>().enemy = base.GetComponent<CommonEnemy>();

			float d = facingDirection.x;
			Vector3 temp = this.attack_obj_instance.transform.GetChild (0).transform.localRotation.eulerAngles;
			temp.x = temp.x * Mathf.Sign (temp.x) * d;

			this.attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler (temp);
			if (attackBuff) {
				var h = attack_obj_instance.GetComponent<EnemyDamage>();
				h.enemy = base.GetComponent<CommonEnemy>();
				h.AttackDmg = (int)Mathf.Round ( h.AttackDmg * buffMultipler);
			}
			step_checks[0] = true;
		}

		// Goes straight into the backdash instead of picking at random.
		if (step > 85) {
			attacking = false;
			anim.SetInteger("animID", 1);
			step = 0;
			pattern = 4;
			ResetChecks();
		}
	}

	/// <summary>
	/// Phase 1 buff: picked once under 70% hp. It ignores stun, casts from step 5, plays all buff
	/// effects and sound at step 26, and releases stun immunity at step 56.
	/// </summary>
	void DevoirPattern16() {
		float stepNum = 26;

		if (step > 5 && !step_checks[0]) {
			FacePlayer ();
			CanIgnoreStun = true;
			anim.Play("Magic1 (10)",-1,0.00f);
			anim.SetInteger("animID", 10);
			velocity = new Vector3(0, 0, 0);
			step_checks [0] = true;
		}

		// attackBuff is usually already true here, because DevoirRNG set it in the same call that
		// forced this pattern; this step mainly plays the visual and sound effects.
		if (step > stepNum && !step_checks[1]) {
			for (int i = 0; i < Phase2BuffFXs.Length; i++) {
				Phase2BuffFXs[i].Play();
			}
			MainScr.audioHandler.PlayOneShot(source, devoirSFX[3], AudioHandler.AudioType.SFX, false, true);
			attackBuffPS.Play();
			attackBuff = true;

			anim.SetInteger("animID", 1);
			CameraScript.shakeScreen (10, 20, 0, 30);
			step_checks[1] = true;
		}

		// CanIgnoreStun is cleared only here, so this exit must run for Devoir to become stunnable
		// again.
		if (step > stepNum + 30) {
			CanIgnoreStun = false;
			step = -5;
			DevoirRNG();
			ResetChecks();
		}
	}

	/// <summary>
	/// Death sequence timed by dead_step: speech at 30, death effect at 360, rewards and arena
	/// release at 365, defeat message at 605, and cleanup with self-destruction at 845.
	/// </summary>
	void DevoirPattern07() {
		if(anim.GetInteger ("animID") != 11){
			anim.SetInteger("animID", 11);
			anim.Play("Death (11)", -1, 0.00f);
		}

		// Queues a mouth animation, a voice and a line, then starts the dialogue; the line depends
		// on BossDropItem, which pattern 0 sets to true.
		if(dead_step > 30 && !step_checks[2]){
			DialogueManager man = main.GetComponent<DialogueManager>();
		man.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
		man.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
		if(BossDropItem){
			man.push(new DialogueTextWait(MainScr.GetString("devoir_dia09"), this.transform.gameObject, new Vector2(0.00f, 0), 100));
		}
		else{
			man.push(new DialogueTextWait(MainScr.GetString("devoir_dia06"), this.transform.gameObject, new Vector2(0.00f, 0), 100));
		}
		man.init();
		step_checks[2] = true;
		}

		// Effect placed 0.5 units toward the facing side of Devoir.
		if (dead_step > 360 && !step_checks[0]) {
			deathFXinstance = GameObject.Instantiate (deathFXprefab);
			deathFXinstance.transform.position = new Vector3 (this.transform.position.x + (0.5f * facingDirection.x), this.transform.position.y, this.transform.position.z);
			step_checks [0] = true;
		}

		// Hides the model and stops the player; the item, achievement and notification are granted
		// only when BossDropItem is true.
		if (dead_step > 365 && !step_checks[1]) {
			//Illusion side quest reward
			if(BossDropItem){
				MainScr.achievementManager.SetAchievement("ACH14");
				GameData.inventory.Add(GameData.itemDatabase.GetItem("sworddevoir"));
				MainScr.ItemHudObj.GetComponent<ItemHUD>().Refresh();
				ItemNotifications.SetNotification(MainScr.GetString("itemget_02"), NotificationIcon);
			}


			// Stays set until the final step at 845 sets it back to 0, so the player cannot move
			// through the message and the wait.
			MainScr.sys_cutscene = 1; //stop player movement
			MainScr.PlayerObj.GetComponent<Platformer3D> ().ClearVelocities ();
			CameraScript.shakeScreen (80, 3, 0, 30);
			Controller.setRumble (0.55f, 0.55f, 0.5f, 1);
			GameData.SetFlag (82, 1);
			GameData.current.UnlockArchive (7);
			Platformer3D.AddMoney (money);
			for (int i = 0; i < Doors.Length; i++) {
				if (Doors[i] != null) {
					Doors[i].transform.gameObject.SetActive(false);
				}
			}
			MainScr.CamMotherObj.GetComponent<CameraScript2D>().lockToQuadrants = false;
			ModelObj.transform.gameObject.SetActive(false);
			step_checks[1] = true;
		}

		// The defeat message is shown once, 240 steps after the model is hidden.
		if (dead_step > 605 && !step_checks[3]) {
			BossDefeatedMsg.msg = "boss_dead01";
            BossDefeatedMsg.Activate();
			step_checks[3] = true;
		}

		// Runs on the first tick past 845. Destroy removes this object afterwards, so this block
		// does not repeat.
		if (dead_step > 845) {
			MainScr.achievementManager.SetAchievement("ACH1");
			MainScr.MusicControllerObj.GetComponent<MusicController>().PlaySong(20, true, true);
			MainScr.sys_cutscene = 0;
			GameData.SetFlag(9, 7);
			GameData.SetFlag(10, 2);
			FranChatNotification.active = true;
			Destroy (this.gameObject);
		}
	}

	/// <summary>
	/// Starts the death only when hp is at or below zero, Devoir is not already dead, and the
	/// character controller is grounded. A kill in mid-air waits until a later call finds Devoir
	/// grounded.
	/// </summary>
	protected override void EnemyDeath() { 
		// The grounded check keeps the death sequence from starting in the air, for example during
		// the jump slam.
		if (hp <= 0 && !dead && charactercontroller.isGrounded) {
			hp = 0;
			invincible = true;
			if (WarningFxInstance != null) {
				GameObject.Destroy(this.WarningFxInstance.gameObject);
			}
			if (attack_obj_instance != null) {
				GameObject.Destroy(this.attack_obj_instance.gameObject);
			}
			if (FXinstance != null) {
				GameObject.Destroy(this.FXinstance.gameObject);
			}
			if (HealthBarInstance != null) {
				GameObject.Destroy(this.HealthBarInstance.gameObject);
			}
			// Resets gravity, the afterimage, model visibility and step_checks, so pattern 7's
			// gates start false whichever pattern was interrupted.
			SetHurtFace();
			soundInstance = (GameObject)GameObject.Instantiate(soundPrefab);
			soundInstance.transform.position = this.transform.position;
			// The sound plays from a separately spawned object positioned at Devoir.
			MainScr.audioHandler.PlayOneShot(soundInstance.GetComponent<AudioSource>(), death_sfx, AudioHandler.AudioType.SFX, false, true);

			MainScr.MusicControllerObj.GetComponent<MusicController>().currentBGM = -1;
			MainScr.MusicControllerObj.GetComponent<MusicController>().StopSong(false);
			BossHPBarScr.BossEnemyComponent = null;
			BossHPBarScr.active = false;
			ResetChecks();
			if (anim.GetInteger("animID") != 11) {
				anim.SetInteger("animID", 11);
				anim.Play ("Death (11)", -1, 0.00f);
			}
			this.velocity = Vector3.zero;
			this.extraVelocity = Vector3.zero;

			// Ends any dialogue still running, such as the phase 2 speech, before the death
			// dialogue is queued at dead_step 30.
			if(main.GetComponent<DialogueManager>().IsActive){
				main.GetComponent<DialogueManager>().EndDialogue(true,true);
			}

			MainScr.PlayerObj.GetComponent<Platformer3D> ().ClearVelocities ();
			// From here the dispatch in FixedUpdate runs only pattern 7, because DevoirRNG is no
			// longer reached: the hurt block checks !dead.
			pattern = 7;
			dead = true;
		}
	}

    protected override void Update() {
        base.Update();
    }

	/// <summary>
	/// Per-tick order: the base update, then the one-time player-death and phase 2 triggers, the
	/// arena-distance timer, the hurt handling, the pattern dispatch and finally the jump landing
	/// check. Everything after the base call is skipped while the game is globally paused.
	/// </summary>
	protected override void FixedUpdate () {
        base.FixedUpdate();
        if (!MainScr.isGlobalPaused()) {
			// Fires once (guarded by playerDeathDialogue) after the fight has started. The line
			// chosen depends on whether Devoir is still at full hp.
			if(Platformer3D.player_hp <= 0 && !playerDeathDialogue && fightStarted){
				HealthBarInstance.transform.gameObject.SetActive(false);
				DialogueManager job = main.GetComponent<DialogueManager>();
				job.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
				job.push(new DialogueWait(10));
				job.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
				// Exact equality: any damage at all selects the other line.
				if(max_hp == hp){
					job.push(new DialogueTextWait(MainScr.GetString("devoir_dia08"), this.transform.gameObject, new Vector2(0.00f, 0), 70));
				}
				else{
					job.push(new DialogueTextWait(MainScr.GetString("devoir_dia07"), this.transform.gameObject, new Vector2(0.00f, 0), 70));
				}
				job.init();
				playerDeathDialogue = true;
			}
			// Example: with max_hp 200 this triggers once hp falls below 60. phase2Threshold keeps
			// it from firing again.
			if(!phase2Threshold && hp < Mathf.Ceil(max_hp*30/100) && !dead){
				DialogueManager job = main.GetComponent<DialogueManager>();
				job.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
				job.push(new DialogueWait(70,false));
				job.push(new DialogueWait(70,false));
				job.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
				job.push(new DialogueTextWait(MainScr.GetString("devoir_dia11"), this.transform.gameObject, new Vector2(0.00f, 0), 90, true, false));
				job.push(new DialogueWait(120, false));
				job.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
				job.push(new DialogueTextWait(MainScr.GetString("devoir_dia12"), this.transform.gameObject, new Vector2(0.00f, 0), 90, true, false));
				job.push(new DialogueWait(70,false));
				job.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
				job.push(new DialogueTextWait(MainScr.GetString("devoir_dia13"), this.transform.gameObject, new Vector2(0.00f, 0), 90, true, false));
				job.push(new DialogueWait(70,false));
				job.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
				job.push(new DialogueTextWait(MainScr.GetString("devoir_dia14"), this.transform.gameObject, new Vector2(0.00f, 0), 90, true, false));
				job.push(new DialogueWait(70,false));
				job.push(new DialogueAnimMouth(MainScr.NPCDevoirObj));
				job.push(new DialogueTextWait(MainScr.GetString("devoir_dia15"), this.transform.gameObject, new Vector2(0.00f, 0), 90, true, false));
				job.init();
				MainScr.MusicControllerObj.GetComponent<MusicController>().PlaySongExt(19, true, true);
				anim.SetBool("Phase3", true);
                BrokenHorn.transform.gameObject.SetActive(true);
				BrokenHornHead.transform.gameObject.SetActive(true);
				FullHornHead.transform.gameObject.SetActive(false);
				// Sets stun 10 above max_stun; phase2Threshold is set in the same block, so this
				// happens only once.
				stun = max_stun+10;
				phase2Threshold = true;
			}

			// Horizontal distance from the spawn point; 36 is 6 squared, so cornerStep grows
			// beyond 6 units.
			Vector3 distToMiddle = this.transform.position - this.initPos;
			distToMiddle.y = 0;

			if(distToMiddle.sqrMagnitude > 36){
				cornerStep += (Time.deltaTime*60);
			}

			// Runs on every tick while hurt stays true (SetStandardFace clears it). It restores
			// gravity, model visibility and audio range, picks a new pattern and destroys the
			// interrupted pattern's leftovers. step is not changed here, so the new pattern
			// continues from the current step value.
			if (hurt && !dead) {
				//change attack pattern immediately
				gravityMultiplier = 1;
				ModelObj.transform.gameObject.SetActive(true);
				airGravity = initAirGravity;
				groundGravity = initGroundGravity;
				source.maxDistance = 20;
				step2 = 0;
				ResetChecks();
				// The reroll comes after ResetChecks and before destroying objects; destroying the
				// current attack_obj_instance is safe because the new pattern has not spawned
				// anything yet.
				DevoirRNG ();

				//clear stuff from hurt moment
				if (WarningFxInstance != null) {
					GameObject.Destroy(this.WarningFxInstance.gameObject);
				}
				if (attack_obj_instance != null) {
					GameObject.Destroy(this.attack_obj_instance.gameObject);
				}
				if (FXinstance != null) {
					GameObject.Destroy(this.FXinstance.gameObject);
				}
			}

			// Patterns without a branch here run nothing.
			if (pattern == 1) {
				DevoirPattern01();
			}
			else if (pattern == 2) {
				DevoirPattern02();
			}
			else if (pattern == 3) {
				DevoirPattern03();
			}
			else if (pattern == 4) {
				DevoirPattern04();
			}
			else if (pattern == 5) {
				DevoirPattern05();
			}
			else if (pattern == 6) {
				DevoirPattern06();
			}
			else if (pattern == 0) {
				DevoirPattern00();
			}
			else if (pattern == 7) {
				DevoirPattern07();
			}
			else if (pattern == 8) {
				DevoirPattern08();
			}
			else if (pattern == 9) {
				DevoirPattern09();
			}
			else if (pattern == 10) {
				DevoirPattern10();
			}
			else if (pattern == 12) {
				DevoirPattern12();
			}
			else if (pattern == 13) {
				DevoirPattern13();
			}
			else if (pattern == 14) {
				DevoirPattern14();
			}
			else if (pattern == 15) {
				DevoirPattern15();
			}
			else if (pattern == 16) {
				DevoirPattern16();
			}

			if (charactercontroller != null) {
				// During the backdash, returns the animator to idle once grounded while moving
				// upward.
				if (pattern == 4 && charactercontroller.isGrounded && velocity.y > 0) {
					anim.SetInteger("animID", 1);
				}
				//landing from the jump attack
				if (pattern == 1 && charactercontroller.isGrounded && velocity.y < 0 && step > 60) {
					this.attack_obj_instance = GameObject.Instantiate (this.attack_obj_prefab [2]) as GameObject;
					this.attack_obj_instance.transform.position = this.transform.position;
					this.attack_obj_instance.transform.SetParent (this.transform, true);
					this.attack_obj_instance.GetComponent<EnemyDamage>().enemy = base.GetComponent<CommonEnemy>();
					if (attackBuff) {
						var h = attack_obj_instance.GetComponent<EnemyDamage>();
						h.enemy = base.GetComponent<CommonEnemy>();
						h.AttackDmg = (int)Mathf.Round ( h.AttackDmg * buffMultipler);
					}
					// Restores the values saved at step 25 of pattern 1, not the initial
					// gravities.
					airGravity = tempAirGravity;
					groundGravity = tempGroundGravity;
					velocity.y = 0;
					attacking = false;
					step = 0;
					pattern = 8;
					ResetChecks();
				}
			}
		}
	}
} 
