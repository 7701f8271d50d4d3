/*
 * Parry hitbox: while active, an overlapping enemy attack that is past its first active frame
 * triggers a single parry with screen shake, rumble, a combat pause and disabled damage. The
 * reward depends on the player character and whether the enemy can ignore parry stun. FixedUpdate
 * counts activeFrames down to switch the hitbox off, and after a stunning Semilla parry runs two
 * timed follow-up stages that reuse the stored enemy.
 */
using UnityEngine;

public class ParryScript : MonoBehaviour {

	/// <summary>
	/// Lifetime counted in 60-per-second frames, so 12 keeps the hitbox live for 0.2 seconds of
	/// unpaused time.
	/// </summary>
	public float activeFrames;
	public bool active = true;
	public bool successfulParry = false;

	public GameObject successfulFX;
	public GameObject successfulFX2;

	EnemyDamage oed;
	CommonEnemy enemy;

	Platformer3D player;

	BoxCollider bc;

	/// <summary>
	/// Frames elapsed since a stunning parry, which time the follow-up stages in FixedUpdate.
	/// </summary>
	float successStep;
	bool successCheck;
	bool successCheck2;
	bool successCheck3;

	void Awake () {

		bc = GetComponent<BoxCollider>();
		player = MainScr.PlayerObj.GetComponent<Platformer3D>();
		
	}
	
	void OnTriggerStay (Collider other) {
		
		oed = other.GetComponent<EnemyDamage>();

		if (oed != null && !oed.alwaysActive && !oed.antiDmg && active) {
			
			float pm_offset = 5;

			// From 5 frames before the attack turns active, AttackDmg is set to -1 even though the
			// parry itself has not fired. With first_active_frame 20, this starts once step passes
			// 15.
			if (oed.step > oed.first_active_frame - pm_offset && oed.enemy != null) {
				oed.AttackDmg = -1;
			}

			if (oed.step > oed.first_active_frame) {

				CameraScript.shakeScreen(30, 10f, 0, 30);
				Controller.setRumble(.5f, .5f, .15f, 3);

				if (oed.enemy != null) {
					
					enemy = oed.enemy;
					oed.DisableDamage();

					if (player.PlayerChar == Platformer3D.PlayerCharacter.Semilla) {

						if (!oed.enemy.CanIgnoreParryStun) {
							
							float hitFreeze = 30;

							MainScr.sys_combatpaused = hitFreeze;

							successfulFX.transform.gameObject.SetActive(true);
							player.invincibility_frames = 180;
							player.PlaySFX(17);
							successfulParry = true;

						} else {
							
							float hitFreeze = 10;
							MainScr.sys_combatpaused = hitFreeze;

							successfulFX2.transform.gameObject.SetActive(true);
							player.PlaySFX(28);

							enemy.HPDisplay();
							// Adds a tenth of max_stun, and the cap below keeps this branch from
							// ever filling the stun bar.
							enemy.stun = enemy.stun + Mathf.Ceil(enemy.max_stun * 10 / 100);

							if (enemy.stun >= enemy.max_stun) {
								enemy.stun = enemy.max_stun - 1;
							}

							player.canActTimer = 0;

						}

					} else {	
						
						float hitFreeze = 10;
						MainScr.sys_combatpaused = hitFreeze;

						successfulFX2.transform.gameObject.SetActive(true);
						player.PlaySFX(28);
						player.ResetBuffs ();
                        player.attackBuffTimer = 180;
                        player.attackBuff = 2;
                        player.BuffParticle2.active = true;
						player.canActTimer = 0;
					
					}
					
				} else {
					print ("PARRY FAILED ON THIS ENEMY BECAUSE ENEMY REFERENCE WAS NULL, CHECK WHY");
				}

				// Clearing active makes later overlaps do nothing, so each hitbox parries at most
				// once, including when the enemy reference was null.
				active = false;
			}

		}
	}

	void FixedUpdate () {
		
		if (!MainScr.isGlobalPaused()) {

			// Scaling deltaTime by 60 keeps the countdown in frames whatever the fixed timestep
			// is.
			activeFrames -= 60 * Time.deltaTime;

			if (activeFrames <= 0) {
				active = false;
				bc.enabled = false;
			}

			// Only the Semilla branch that stuns sets successfulParry. Each flag below makes its
			// stage run once, after 1 and 35 frames.
			if (successfulParry) {

				active = false;
				bc.enabled = false;
				successStep += 60 * Time.deltaTime;

				if (successStep > 1 && !successCheck) {
					player.PlaySFX(19);
					player.animMovement.StopAnimation();
					player.model.transform.gameObject.SetActive(false);
					player.SetWeapon(-1);

					player.ShunpoFx.Play();

					player.canAct = false;
					player.canActTimer = 4000;
					player.anim.SetInteger("Attack", 4);
					player.SetAttacking(true, 30);
					player.ResetCombo();
					player.invincibility_frames = 60;

					successCheck = true;
				}

				if (successStep > 35 && !successCheck2) {
					
					if (enemy != null && !enemy.CanIgnoreParryStun) {
						// Setting stun to twice max_stun puts it well past the cap used in the
						// non-stunning branch.
						enemy.stun = enemy.max_stun * 2;
						enemy.HPDisplay();

					}

					player.canAct = false;
					player.canActTimer = 40;

					if (enemy != null) {

						GameObject jump_attack = Instantiate(player.attack_prefab[21]) as GameObject;
						// The spawned attack is placed one unit along the enemy's up axis from its
						// position.
						Vector3 pos = enemy.transform.position + 1 * enemy.transform.up;
						jump_attack.transform.position = pos;
						jump_attack.GetComponent<PlayerDamage>().ApplyDamageMods();

					} 

					successCheck2 = true;
				}

				
			}
		}
	}

}
