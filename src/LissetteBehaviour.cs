/*
 * Runs a boss encounter as a timed state machine. FixedUpdate calls one pattern method chosen by
 * the pattern field. Each pattern fires its events once step passes set thresholds, marking each
 * event in step_checks so it fires once. A finished pattern sets step to zero or below to add a
 * pause, clears the flags through ResetChecks and calls LisRNG. LisRNG picks the next pattern from
 * the horizontal gap to the player, the fight variant and the half-health rule. A hit abandons the
 * current pattern the same way, while EnemyDeath switches to pattern 7, which plays the defeat,
 * grants rewards and activates a cutscene.
 */
using UnityEngine;
using Fungus;

public class LissetteBehaviour : CommonEnemy {
	[Header("----Lissette Behaviour----")]
	public bool SecondFight = false;
	public bool halfwayHealth = false;
	bool halfwayDialogueQueued = false;
	
	float step2;
    float deathSFXstep;

	float danmakuStep;
	float danmakuSoundStep;
	public GameObject[] Doors;
	public GameObject WarpPosInstance;
	public GameObject FaceInstance;
	public GameObject battleWpnBone;
	public GameObject WeaponInstance;
	public GameObject lockOnInstance;
	public AudioClip[] lisSFX;
	
	GameObject attack_obj_instance;
	public GameObject[] attack_obj_prefab;
	public ParticleSystem AuraFX;
	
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

	public Sprite NotificationIcon;
	public GameObject BossDropPrefab;
	GameObject BossDropInstance;
	
	public GameObject BoosDoor;
	
	public GameObject PostLisCut;
	
	public Animator anim;
	
	public int pattern = 2;
	
	/// <summary>
	/// One-shot flags for the current pattern's timed events. Patterns use indices 0 to 5, and
	/// ResetChecks clears all 32 between patterns so every pattern starts with all flags false.
	/// </summary>
	bool[] step_checks;
	
	Vector3 initPos;
	Vector3 init_forward;
	/// <summary>
	/// Boss minus player position with y and z zeroed, so its sqrMagnitude is the squared x gap.
	/// </summary>
	Vector3 dist;
	/// <summary>
	/// Snapshot taken at the start of Pattern03 or Pattern04. SpawnIceFang aims at this point, not
	/// at the player's position when the fangs appear.
	/// </summary>
	Vector3 PlayerPos;
	Vector3 DashTargetPos;
	
	/// <summary>
	/// Saved by Pattern01 before it overrides both gravities, and written back when the warp ends.
	/// </summary>
	float tempGroundGravity, tempAirGravity;
	
	Vector3 localWind;
	
	Vector3 storedPos;
	
	Platformer3D p3d;
	
	public GameObject DemoEndCut;
	
	GameObject main;

	protected override void Awake(){
		base.Awake();

        main = MainScr.MainObj;

        // Pattern07 ends with GameData.SetFlag(79, 1). When event slot 79 already reads 1 here,
        // the boss removes itself.
        if (GameData.current.MomoEvent[79] == 1)
        {
            Destroy(base.gameObject);
        }
		
		p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
		anim = GetComponent<Animator>();
		anim.Play("Intro1", -1, 0);
		init_forward = transform.forward;
		initPos = transform.position;
		
		// EnemyDeath leaves both statics true. Without this reset, every new spike would break on
		// its first tick.
		LisSpike.forcedBreak = false;
		LisDanmakuBall.forcedBreak = false;
		
		step_checks = new bool[2*16];
		ResetChecks();
	}
	
	/// <summary>
	/// Random.Range with int bounds excludes the upper bound. The far table therefore draws 1..8,
	/// where six values give the dash (2), one the bullet storm (5) and one the ice fangs (3).
	/// </summary>
	void LisRNG(){
		CheckDistanceToPlayer();
		int tempPattern = pattern;
		
		if(!SecondFight){
			// An x gap of exactly 7 units counts as close range.
			if(dist.sqrMagnitude > 7f*7f){
			int rand = Random.Range(1, 9);
			
			if(rand == 1){
				pattern = 2;
			}else
			if(rand == 2){
                pattern = 2;
            }else
			if(rand == 3){
                pattern = 2;
            }else
			if(rand == 4){
				pattern = 5;
			}else
			if(rand == 5){
                pattern = 2;
            }else
			if(rand == 6){
				pattern = 3;
			}else
			if(rand == 7){
                pattern = 2;
            }else
			if(rand == 8){
                pattern = 2;
            }
			}else if(dist.sqrMagnitude <= 7f*7f){
				// Draws 1..6: four values give the melee (6), one gives 4 and one gives 3.
				// Example: boss x 195 and player x 190 give dist.x 5, and 25 <= 49 selects this
				// table.
				int rand2 = Random.Range(1, 7);
				
				if(rand2 == 1){
					pattern = 6;
				}else
				if(rand2 == 2){
					pattern = 4;
				}else
				if(rand2 == 3){
					pattern = 3;
				}else
				if(rand2 == 4){
					pattern = 6;
				}else
				if(rand2 == 5){
					pattern = 6;
				}else
				if(rand2 == 6){
					pattern = 6;
				}
			}
		}else{
			// The second fight draws 1..4 and maps it to patterns 8 to 11.
			int rand2 = Random.Range(1, 5);
			
			if(rand2 == 1){
				pattern = 8;
			}else
			if(rand2 == 2){
				pattern = 9;
			}else
			if(rand2 == 3){
				pattern = 10;
			}else
			if(rand2 == 4){
				pattern = 11;
			}
		}
		
		
		
		// Drawing the same pattern again recurses until a different one comes up. After a
		// long-range dash, for example, only 3 or 5 can end the loop. The half-health override
		// below runs after this check, so it can still choose 5 twice in a row.
		if(pattern == tempPattern){
			LisRNG();
		}


        // The first drop below half health queues a line and forces the bullet storm.
        // halfwayHealth is set only inside Pattern05, so the storm is forced on every reroll
        // until that pattern reaches step 71; the line is queued only once.
        if (hp < max_hp / 2 && !halfwayHealth && !SecondFight)
        {
            if (!halfwayDialogueQueued)
            {
            DialogueManager dialogueStack = main.GetComponent<DialogueManager>();
            dialogueStack.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
            dialogueStack.push(new DialogueWait(30));
            dialogueStack.push(new DialogueTextWait(MainScr.GetString("lisboss_dia13"),this.transform.gameObject, new Vector2(0,0),100, true, false));
            dialogueStack.init();
            halfwayDialogueQueued = true;
            }

            pattern = 5;
        }
	}
	
	void SpawnIceFang(){
		attack_obj_instance = Instantiate(attack_obj_prefab[2]);
		float randX = Random.Range(-3f, 3f);
		// Lands at the snapshot x shifted by up to 3 either way, six units above the boss and at
		// the boss's depth.
		attack_obj_instance.transform.position = new Vector3(PlayerPos.x + randX, transform.position.y + 6f, transform.position.z);
		attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
	}

	/// <summary>
	/// Starts the fight once step passes 1. It locks the camera to quadrants, activates the doors,
	/// picks the boss name for this fight and shows the HP bar. Setting step to -130 delays the
	/// first ice-fang attack until step climbs back past 5.
	/// </summary>
	void Pattern00(){
		if(step > 1){
			MainScr.CamMotherObj.GetComponent<CameraScript2D>().lockToQuadrants = true;
			
			for(int i = 0; i <Doors.Length; i++){
				Doors[i].transform.gameObject.SetActive(true);
			}
			
			if(!SecondFight){
			    BossNamesScr.bossname = "boss_01";
            }else{
                BossNamesScr.bossname = "boss_05";
            }
			BossHPBarScr.BossEnemyComponent = GetComponent<LissetteBehaviour>();
			BossHPBarScr.active = true;
			BossDropItem = true;
			step = -130;
			pattern = 3;
		}
	}

    /// <summary>
    /// At 5 it saves position and gravities, sets air gravity 5 and ground gravity 0, disables
    /// CCFixAfter and moves to WarpPosInstance. At 185 it restores gravity and reappears 3 units
    /// ahead of the stored position along its forward x and z. At 200 it pauses with step -40 and
    /// rerolls.
    /// </summary>
    void Pattern01(){
		if(step > 5 && !step_checks[0])
		{
			tempAirGravity = airGravity;
			tempGroundGravity = groundGravity;
			FacePlayer();
			
			airGravity = 5f;
			groundGravity = 0;
			
			storedPos = transform.position;
			GetComponent<CCFixAfter>().enabled = false;
			transform.position = WarpPosInstance.transform.position;
			FXinstance5.GetComponent<ParticleSystem>().Play();
			CameraScript.lockOnTarget = null;
			AudioSource source2 = GetComponent<AudioSource>();
			if(source2){
				MainScr.audioHandler.PlayOneShot(source2, lisSFX[0], 
				AudioHandler.AudioType.SFX, false, true, 0);
			}
			
			anim.Play("Flashstep (10)",-1, 0);
			anim.SetInteger("animID", 10);
			
			step_checks[0] = true;
		}
		
		if(step > 5 + 60 + 120 && !step_checks[1])
		{
			airGravity = tempAirGravity;
			groundGravity = tempGroundGravity;
			
			anim.SetInteger("animID", 1);
			transform.position = new Vector3(storedPos.x + 3*transform.forward.x,storedPos.y,storedPos.z + 3*transform.forward.z);
			GetComponent<CCFixAfter>().enabled = true;
			velocity.x = 0;
			velocity.z = 0;
			
			step_checks[1] = true;
		}
		
		if(step > 5 + 60 + 120 + 15 && !step_checks[2])
		{
			step = -40;
			LisRNG();
			step_checks[2] = true;
			ResetChecks();
		}
	}
	
    void Pattern02(){
		if(step > 5 && !step_checks[0])
		{
			float newPos;
			if(facingDirection.x == -1){
				newPos = 1;
			}else{
				newPos = -1.5f;
			}
			// Target x is the rounded player x plus 1 when facing -1, else minus 1.5, clamped to
			// 188.65..199.5. Example: player at 192.4 facing -1 gives 192 + 1 = 193.
			float roundMCPosX = Mathf.Round(MainScr.PlayerObj.transform.position.x) + newPos;
			roundMCPosX = Mathf.Clamp(roundMCPosX, 188.65f, 199.5f);
			DashTargetPos = new Vector3(roundMCPosX, transform.position.y, transform.position.z);
			FacePlayer();
			anim.Play("Idle (1)",-1, 0);
			anim.SetInteger("animID", 1);
			
			WarningFxInstance = Instantiate(WarningFxPrefab);
			WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + 1,transform.position.z);
			
			step_checks[0] = true;
		}
		// A second warning flashes 30 units after the first, then the pre-dash clip starts at 65.
		if(step > 5 + 30)
		{
			if(!step_checks[5])
			{
				WarningFxInstance = Instantiate(WarningFxPrefab);
				WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
				
				step_checks[5] = true;
			}
		}
		
		if(step > 5 + 30 + 30)
		{
			if(!step_checks[4]){
				attacking = true;
				anim.Play("PreDash (7)",-1, 0);
				anim.SetInteger("animID", 7);
				step_checks[4] = true;
			}
		}
		
		if(step > 5 + 30 + 50){
			if(!step_checks[1]){
				anim.Play("Dash (8)",-1, 0);
				anim.SetInteger("animID", 8);
				AudioSource source2 = GetComponent<AudioSource>();
				if(source2){
					MainScr.audioHandler.PlayOneShot(source2, lisSFX[0], 
					AudioHandler.AudioType.SFX, false, true, 0);
				}
				
				FXinstance = Instantiate(FXprefab);
				FXinstance.transform.parent = transform;
				FXinstance.transform.position = new Vector3(transform.position.x, transform.position.y + 1,transform.position.z);
				
				step_checks[1] = true;
			}
		}
		
		// Between 85 and 95 the boss moves toward DashTargetPos at 60 units per second. Step is
		// pinned to 85 each tick until the target is reached, then jumped to 95, so the timeline
		// waits for however long the travel takes.
		if(step > 5 + 30 + 50 && step < 5 + 30 + 50 + 10){
			transform.position = Vector3.MoveTowards(transform.position, DashTargetPos, 60*Time.deltaTime);
			
			if(transform.position == DashTargetPos)
				step = 5 + 30 + 50 + 10;
			else
				step = 5 + 30 + 50;
		}
		
		if(step > 5 + 30 + 50 + 10){
			if(!step_checks[2]){
				anim.Play("Dash Attack (9)",-1, 0);
				anim.SetInteger("animID", 9);
				attack_obj_instance = Instantiate(attack_obj_prefab[0]);
				attack_obj_instance.transform.position = transform.position;
				attack_obj_instance.transform.parent = transform;
				attack_obj_instance.transform.rotation = Quaternion.Euler(0,90*facingDirection.x, 0);
				attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
				
				float _facingX = facingDirection.x;
				
				// Mirrors the child's pitch by facing. eulerAngles returns non-negative angles, so
				// x times its sign is x itself, and the result is x times facingDirection.x. For
				// example, 30 with facing -1 becomes -30.
				Vector3 _eulerDir = attack_obj_instance.transform.GetChild(0).transform.localRotation.eulerAngles;
				_eulerDir.x = _eulerDir.x*Mathf.Sign(_eulerDir.x)*_facingX;
				attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler(_eulerDir);
	
				step_checks[2] = true;
			}
		}
		
		// Ends at 160: attacking is cleared, step -20 adds a pause, and the next pattern is
		// rerolled.
		if(step > 5 + 30 + 50 + 10 + 65)
		{
			if(!step_checks[3])
			{
				attacking = false;
				anim.SetInteger("animID", 1);
				step = -20;
				LisRNG();
				step_checks[3] = true;
				ResetChecks();
			}
		}
	}

	/// <summary>
	/// Faces the player from 5 to 85 and snapshots their position at 5. It then spawns four fangs
	/// at 85, 87, 89 and 91, each with its own random x offset, and ends past 180.
	/// </summary>
	void Pattern03(){
        if (step > 5 && step < 5 + 60 + 20)
        {
            FacePlayer();
        }

        if (step > 5 && !step_checks[0])
        {
            // Pattern00 hands over to this pattern, so its first run switches music to track 2
            // unless that track is already playing or a cutscene is running.
            if (MainScr.MusicControllerObj.GetComponent<MusicController>().currentBGM != 2 &&
            MainScr.sys_cutscene == 0)
            {
                MainScr.MusicControllerObj.GetComponent<MusicController>().PlaySong(2, true, true);
            }
            PlayerPos = MainScr.PlayerObj.transform.position;
            if (anim.GetInteger("animID") != 2)
            {
                anim.Play("Attack1 (2)", -1, 0);
                anim.SetInteger("animID", 2);
            }
            WarningFxInstance = Instantiate(WarningFxPrefab);
            WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
            attacking = true;
            step_checks[0] = true;
        }

        if (step > 5 + 60 + 20)
        {
            if (!step_checks[1])
            {
                SpawnIceFang();

                anim.SetInteger("animID", 1);
                attacking = false;
                step_checks[1] = true;
            }
        }

        if (step > 5 + 60 + 20 + 2)
        {
            if (!step_checks[2])
            {
                SpawnIceFang();

                step_checks[2] = true;
            }
        }

        if (step > 5 + 60 + 20 + 2 + 2)
        {
            if (!step_checks[3])
            {
                SpawnIceFang();


                step_checks[3] = true;
            }
        }

        if (step > 5 + 60 + 20 + 2 + 2 + 2)
        {
            if (!step_checks[4])
            {
                SpawnIceFang();


                step_checks[4] = true;
            }
        }

        // No flag guards this branch, because step -5 makes it false on the next tick.
        if (step > 180)
        {
            step = -5;
            LisRNG();
            ResetChecks();
        }

    }

    /// <summary>
    /// Spawns attack_obj_prefab[5] at 85. At 120 it goes straight to pattern 3 instead of calling
    /// LisRNG, so this attack is always followed by the ice fangs and the half-health override is
    /// not checked there.
    /// </summary>
    void Pattern04(){
        if (step > 5 && !step_checks[0])
        {
            FacePlayer();
            PlayerPos = MainScr.PlayerObj.transform.position;

            if(anim.GetInteger("animID") != 3){
                anim.Play("Attack2 (3)", -1, 0);
                anim.SetInteger("animID", 3);
            }

            WarningFxInstance = Instantiate(WarningFxPrefab);
            WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
            attacking = true;
            step_checks[0] = true;
        }

        if (step > 5 + 60 + 20)
        {
            if (!step_checks[1])
            {
                attack_obj_instance = Instantiate(attack_obj_prefab[5]);
                attack_obj_instance.transform.position = transform.position;

                anim.SetInteger("animID", 1);
                attacking = false;
                step_checks[1] = true;
            }
        }
        if(step > 5 + 60 + 20 + 35) {
            step = -5;
            pattern = 3;
            ResetChecks();
        }
    }

    /// <summary>
    /// At 5 it winds up with a long screen shake and a sound. From 70 to 175 it spawns
    /// attack_obj_prefab[1] one unit above the boss whenever danmakuStep passes 5. From 70 to 440
    /// it shakes the screen each tick and plays lisSFX[1] every 30 units. Past 460 it sets step 0
    /// and rerolls.
    /// </summary>
    void Pattern05()
    {

        if (step > 5 && !step_checks[0])
        {
            FacePlayer();

            if (anim.GetInteger("animID") != 3)
            {
                anim.Play("Attack1 (2)", -1, 0);
                anim.SetInteger("animID", 3);
            }

            CameraScript.shakeScreen(60 * 3, 20, 0, 30);

            WarningFxInstance = Instantiate(WarningFxPrefab);
            WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
            // Both counters restart so leftovers from an earlier storm cannot trigger an early
            // spawn or sound.
            danmakuStep = 0;
            danmakuSoundStep = 0;
            attacking = true;

            MainScr.audioHandler.PlayOneShot(source, lisSFX[2],
            AudioHandler.AudioType.SFX, false, true, 0);

            step_checks[0] = true;
        }

        if (step > 71)
        {
            if (!step_checks[2])
            {
                // Setting halfwayHealth is what stops LisRNG from forcing this pattern again. Stun
                // is cleared at the same moment.
                if (hp < max_hp / 2 && !halfwayHealth)
                {
                    stun = 0;
                    halfwayHealth = true;
                }
                step_checks[2] = true;
            }
        }

        if (step > 70 && step < 175)
        {
            danmakuStep += 60 * Time.deltaTime;

        }

        if (step > 70 && step < 440)
        {
            CameraScript.shakeScreen(15, 20, 0, 30);
            danmakuSoundStep += 1 * 60 * Time.deltaTime;
        }
		
        if (step > 85)
        {
            if (!step_checks[1])
            {
                anim.SetInteger("animID", 1);
                attacking = false;
                step_checks[1] = true;
            }
        }

        if (step > 90)
        {
            FacePlayer();
            

        }
		
        if (danmakuStep > 5) {
            attack_obj_instance = Instantiate(attack_obj_prefab[1]);
            attack_obj_instance.transform.position = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
            attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
            // Resetting to 0 instead of subtracting 5 discards the overshoot, so each interval is
            // the number of ticks needed to pass 5.
            danmakuStep = 0;
        }

        if (danmakuSoundStep > 30)
        {

            MainScr.audioHandler.PlayOneShot(source, lisSFX[1],
            AudioHandler.AudioType.SFX, false, true, 0);

            danmakuSoundStep = 0;
        }

        if (step > 460)
        {
            step = 0;
            LisRNG();
            ResetChecks();
        }
    }

    /// <summary>
    /// At 5 it stops, faces the player and warns. At 10 it plays the melee clip and spawns hitbox
    /// prefab[3], and at 60 it spawns prefab[4]. Both hitboxes are parented and mirrored by facing
    /// as in Pattern02, and past 140 the pattern pauses with step -10 and rerolls.
    /// </summary>
    void Pattern06()
    {
        if (step > 5 && !step_checks[0])
        {
            FacePlayer();
            WarningFxInstance = Instantiate(WarningFxPrefab);
            WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
            velocity = new Vector3(0,0,0);
            attacking = true;

            step_checks[0] = true;
        }

        if (step > 5 + 5)
        {
            if (!step_checks[2])
            {
                if (anim.GetInteger("animID") != 11)
                {
                    anim.Play("MeleeAttack (11)", -1, 0);
                    anim.SetInteger("animID", 11);
                }

                attack_obj_instance = Instantiate(attack_obj_prefab[3]);
                attack_obj_instance.transform.position = transform.position;
                attack_obj_instance.transform.parent = transform;
                attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
                attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();

                float _facingX = facingDirection.x;

                Vector3 _eulerDir = attack_obj_instance.transform.GetChild(0).transform.localRotation.eulerAngles;
                _eulerDir.x = _eulerDir.x * Mathf.Sign(_eulerDir.x) * _facingX;
                attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler(_eulerDir);

                step_checks[2] = true;
            }
        }

        if (step > 5 + 10 + 30 + 15)
        {
            if (!step_checks[1])
            {
                // From here, attack_obj_instance refers to this second hitbox, so the cleanup on
                // hurt or death reaches only this one.
                attack_obj_instance = Instantiate(attack_obj_prefab[4]);
                attack_obj_instance.transform.position = transform.position;
                attack_obj_instance.transform.parent = transform;
                attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
                attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
                float _facingX = facingDirection.x;

                Vector3 _eulerDir = attack_obj_instance.transform.GetChild(0).transform.localRotation.eulerAngles;
                _eulerDir.x = _eulerDir.x * Mathf.Sign(_eulerDir.x) * _facingX;
                attack_obj_instance.transform.GetChild(0).transform.localRotation = Quaternion.Euler(_eulerDir);

                step_checks[1] = true;
            }
        }

        if (step > 140)
        {
                attacking = false;
                anim.SetInteger("animID", 1);
                step = -10;
                LisRNG();
                ResetChecks();
            
        }
    }

    /// <summary>
    /// Timed by dead_step rather than step. It plays death sounds until 140, grants rewards and
    /// hides the model at 150, and shows the defeat message at 270. At 450 it deactivates the
    /// doors, activates the ending cutscene, sets flag 79 and destroys the boss.
    /// </summary>
    void Pattern07(){
		
		

		// animID 5 comes from AnimationEnd. Accepting it here keeps the defeated clip from
		// restarting every tick.
		if(anim.GetInteger("animID") != 4 && anim.GetInteger("animID") != 5){
			anim.SetInteger("animID", 4);
			anim.Play("Defeated (4)", -1, 0);

		}
		
		if(dead_step < 140){
		    deathSFXstep += 60*Time.deltaTime;
		    if(deathSFXstep > 20){
			MainScr.audioHandler.PlayOneShot(source, lisSFX[1],
			AudioHandler.AudioType.SFX, false, true, 0);
		    	deathSFXstep = 0;
		    }
		}
		
		
		
		if(dead_step > 150 && !step_checks[0])
		{
			MainScr.sys_cutscene = 1;
			
			MainScr.PlayerObj.GetComponent<Platformer3D>().ClearVelocities(true);
			
			GameData.current.UnlockArchive(2);
            GameData.current.UnlockArchive(5);
			Platformer3D.AddMoney(450);
			if(BossDropItem){
				MainScr.achievementManager.SetAchievement("ACH14");
                Inventory inventory = GameData.inventory;
                ItemDB tempItemDB = GameData.itemDatabase;
                string tempSTR ="lis1drop";
                inventory.Add(tempItemDB.GetItem( tempSTR), false , 1);
				MainScr.ItemHudObj.GetComponent<ItemHUD>().Refresh(0);
				ItemNotifications.SetNotification(MainScr.GetString("itemget_03"), NotificationIcon);
			}
			
			// The death sound plays from a separately spawned object, so it is not tied to this
			// one, which is destroyed at 450.
			soundInstance = Instantiate(soundPrefab);
			soundInstance.transform.position = transform.position;
			
			MainScr.audioHandler.PlayOneShot(soundInstance.GetComponent<AudioSource>(), death_sfx, 
			AudioHandler.AudioType.SFX, false, true, 0);
			
			CameraScript.shakeScreen(4 * 20, 4);
			Controller.setRumble(1.0f * 0.255f, 0.255f, 0.5f,1);
			MainScr.MusicControllerObj.GetComponent<MusicController>().fadeOut = true;
			ModelObj.transform.gameObject.SetActive(false);
			step_checks[0] = true;
		}
		
		if(dead_step > 270 && !step_checks[2]){
			BossDefeatedMsg.msg = "boss_dead01";
			BossDefeatedMsg.Activate();
			step_checks[2] = true;

		}
		
		if(dead_step > 450 && !step_checks[1])
		{
						
			MainScr.achievementManager.SetAchievement("ACH0");
			
			
			for(int i = 0; i <Doors.Length; i++){
				Doors[i].transform.gameObject.SetActive(false);
			}
			
			
			if(MainScr.publicDemo){
				DemoEndCut.transform.gameObject.SetActive(true);
			}else{
				
				PostLisCut.transform.gameObject.SetActive(true);
			}
			
			GameData.SetFlag(79, 1);
			Destroy(gameObject);
		}
	}
	
	

	/// <summary>
	/// The !dead guard and dead = true at the end make this body run once. It raises both
	/// forcedBreak statics so live projectiles shatter, removes the tracked warning, attack and FX
	/// instances and the health bar, then hides the boss HP bar.
	/// </summary>
	protected override void EnemyDeath(){
		if(hp <= 0 && !dead){
			hp = 0;
			invincible = true;
			
			LisSpike.forcedBreak = true;
		    LisDanmakuBall.forcedBreak = true;
			
			if(WarningFxInstance != null){
				Destroy(WarningFxInstance.gameObject);
			}
			
			if(attack_obj_instance != null){
				Destroy(attack_obj_instance.gameObject);
			}
			
			if(FXinstance != null){
				Destroy(FXinstance.gameObject);
			}
			
			if(HealthBarInstance != null){
				Destroy(HealthBarInstance.gameObject);
			}
			
			BossHPBarScr.BossEnemyComponent = null;
			BossHPBarScr.active = false;
		
			// Clears the flags so Pattern07's indices 0 to 2 start false, whichever pattern was
			// cut off.
			ResetChecks();
				
			AuraFX.Stop();
			AuraFX.Clear();
			if(anim.GetInteger("animID") != 4){
				anim.SetInteger("animID", 4);
				anim.Play("Defeated (4)", -1, 0);
			}
			velocity = Vector3.zero;
			extraVelocity = Vector3.zero;
			shake_time = 9999;
			
			CameraScript.shakeScreen(10 * 23, 25, 0, 30); // (float val, float stiffness = 25.0f, int shakePattern = 0, int shakeSpeed = 30)
			FXinstance6.transform.gameObject.SetActive(true);
			// Detaching it keeps the effect in the scene when Pattern07 destroys the boss.
			FXinstance6.transform.parent = null;
			
			
			// Pattern 7 reads dead_step from 0, and the dead flag blocks the hurt branch in
			// FixedUpdate from interrupting it.
			pattern = 7;
			step = 0;
			dead_step = 0;
			dead = true;
			
		}
	}
	
	protected override void Update(){
		base.Update();

	}
	
	protected override void FixedUpdate () {
		base.FixedUpdate();
        
        if(!MainScr.isGlobalPaused())
        {
            // On each tick that hurt is true, the current pattern is abandoned: flags are cleared,
            // the next pattern is picked and tracked effects are removed. SetStandardFace clears
            // hurt.
            if (hurt && !dead)
            {
                step2 = 0;
                ResetChecks();
                LisRNG();


                if (WarningFxInstance != null)
                {
                    Destroy(WarningFxInstance.gameObject);
                }

                if (attack_obj_instance != null)
                {
                    Destroy(attack_obj_instance.gameObject);
                }


                if (FXinstance != null)
                {
                    Destroy(FXinstance.gameObject);
                }
            }


            // At most one pattern method runs per tick, chosen by the current value of pattern.
            if (pattern == 1)
            {
                Pattern01();
            }
            else if (pattern == 0)
            {
                Pattern00();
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

        }
    }
	
	void AnimationEnd(){
		// Pattern07 treats animID 5 as already defeated, so the defeated clip is not replayed.
		anim.SetInteger("animID", 5);
	}

	/// <summary>
	/// Stores the wind vector and writes it to m_RandomForce on each child DynamicBone whose
	/// affectedByWind is true. Other bones keep their current force.
	/// </summary>
	public void SetLocalWind(float x, float y, float z){
		localWind = new Vector3(x,y,z);
		
		var Childs = GetComponentsInChildren<DynamicBone>();
 
		
 
		for (int i = 0; i < Childs.Length; i++)
		{
			if (Childs[i].affectedByWind)
			{
				Childs[i].m_RandomForce = localWind;
			}
		}
	}

	protected override void SetHurtAnimation(){
		anim.Play("Hurt (6)",-1, 0);
		anim.SetInteger("animID", 6);
    }

    void SetHurtFace(){
		// Clearing the flags here means any pattern resumed after the hurt face starts its events
		// from scratch.
		ResetChecks();
		int face = FaceInstance.GetComponent<FaceAnimation>().HurtFace;
		FaceInstance.GetComponent<FaceAnimation>().SetFace(face);
	}
	void SetStandardFace(){
		int face = FaceInstance.GetComponent<FaceAnimation>().StandardFace;
		FaceInstance.GetComponent<FaceAnimation>().SetFace(face);
		// Clearing hurt here stops FixedUpdate from abandoning and rerolling the pattern on later
		// ticks.
		hurt = false;
	}
	
	private void ResetChecks(){
		for(int i = 0; i < step_checks.Length; i++){
			step_checks[i] = false;
		}
		// step2 is zeroed along with the flags on every reset.
		step2 = 0;
	}
	
	void CheckDistanceToPlayer(){
		dist = transform.position - MainScr.PlayerObj.transform.position;
		// Only the x gap counts, so height or depth differences never change which LisRNG table is
		// used.
		dist.y = 0;
		dist.z = 0;
	}
}
