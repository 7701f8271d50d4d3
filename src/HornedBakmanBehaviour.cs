/*
 * Runs a repeating ranged attack for this enemy on top of CommonEnemy's fixed-step loop, with each
 * stage set off when the inherited step passes a threshold. Once alert, the enemy faces the player
 * and settles into idle. While its box collider is on camera, it plays a sound and marks the
 * player's position with an effect; off camera, it rewinds step and waits. After a warning effect,
 * it drops twenty attack objects around the marked spot and then resets alert, flags and step. The
 * step_check flags let each stage fire once per cycle, and hurt clears them, along with the spawn
 * count and the marker.
 */
using UnityEngine;

public class HornedBakmanBehaviour : CommonEnemy {
	[Header("Horned Bakman Stuff")]
	public GameObject FaceInstance;
	/// <summary>
	/// Counts up at 60 per second and is never reset, so the enemy only keeps turning to the player
	/// during its first few ticks, while this stays under 5.
	/// </summary>
	private float step3;
	private Animator anim;
	private GameObject[] attack_obj_instance;
	public GameObject attack_obj_prefab;
	private GameObject attackFXInstance;
	public GameObject attackFXPrefab;
	private Vector3 init_forward;
	private bool step_check1;
	private bool step_check2;
	private bool step_check3;
	private bool step_check4;
	private int spawnCounter;
	private Vector3 PlayerPos;
	private BoxCollider bc;

	[Header("Sounds - Specific")]
	public AudioClip[] sfx;
	//0 --> First attack fx

	//Attack 1 -> Tracking attack
	//Attack 2 -> Invoking Orbs

	protected override void Awake() {
		base.Awake();
		// There are 30 slots, but the spawn loop stops at 20, so only slots 0 to 19 are filled in
		// a cycle before spawnCounter goes back to 0.
		attack_obj_instance = new GameObject[30];
		bc = GetComponent<BoxCollider>();
		anim = GetComponent<Animator>();
		init_forward = transform.forward;
		anim.SetInteger("animID", 7);
		anim.Play("Horned Bakman Idle (7)", -1, 0f);
		FacePlayer();
	}
		
	void Start() {
		FacePlayer();
	}

	protected override void SetHurtAnimation() {
		if (AltHurtAnim) {
			anim.Play("Horned Bakman Hurt", -1, 0f);
		} else {
			anim.Play("AltHurt", -1, 0f);
		}
	}

	/// <summary>
	/// Maps animID 4 or 2 back to 7, the idle ID set in Awake; any other ID is left unchanged.
	/// </summary>
	private void AnimationEnd() {
		if (anim.GetInteger("animID") == 4) {
			anim.SetInteger("animID", 7);
		} else if (anim.GetInteger("animID") == 2) {
			anim.SetInteger("animID", 7);
		}
	}

	private void SetStandardFace() {
		FaceInstance.GetComponent<TextureSwap>().Swap(0, 1);
		hurt = false;
	}

	private void SetHurtFace() {
		// Clearing the flags here lets attack stages fire again once the hurt state ends.
		ResetChecks();
		FaceInstance.GetComponent<TextureSwap>().Swap(1, 1);
	}

	private void SetAttackFace() {
		
	}

	private void ResetChecks() {
		step_check1 = false;
		step_check2 = false;
		step_check3 = false;
		step_check4 = false;
	}

	protected override void Update() {
		base.Update();
	}

	protected override void FixedUpdate() {
		base.FixedUpdate();

		// Every threshold below is written relative to these; for example, 85 - 65 = 20 starts the
		// marker stage and 230 - 65 = 165 starts the warning.
		float stoppingPoint = 65f;
		float stoppingPoint2 = 230f; 

		if (!MainScr.isGlobalPaused()) {

			step3 += 60 * DeltaTimeGetter.dT;

			if (step3 < 5) {
				FacePlayer();
			}

			if (hurt) {
				ResetChecks();
				spawnCounter = 0;
				if (attackFXInstance != null) {
					Destroy(attackFXInstance.gameObject);
				}

			} else {
				// Opening stage, run once per cycle at step below 15 while alert: face the player,
				// show the normal face and force the idle animation.
				if (step < (80 - stoppingPoint) && alert && !step_check4) {
					FacePlayer();

					FaceInstance.GetComponent<TextureSwap>().Swap(0, 1);

					if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Horned Bakman Idle (7)")) {
						anim.Play("Horned Bakman Idle (7)", -1, 0f);
						anim.SetInteger("animID", 7);
					}
					
					step_check4 = true;
				}
				if (step > (85 - stoppingPoint) && !step_check3) {
					// Invoking Grenade attack FX
					if (MainScr.CameraScript2D.IsBoundsInView(bc.bounds)) {

						attacking = true;
						MainScr.audioHandler.PlayOneShot(this.GetComponent<AudioSource>(), sfx[0], AudioHandler.AudioType.SFX, false, true, 0f);
						// The player's position is captured only here, so every orb in the cycle
						// lands around this spot, not around where the player moves afterwards.
						PlayerPos = MainScr.PlayerObj.transform.position;
						attackFXInstance = Instantiate(attackFXPrefab) as GameObject;
						attackFXInstance.transform.position = PlayerPos;
						step_check3 = true;

					} else if (!(MainScr.CameraScript2D.IsBoundsInView(bc.bounds))) {
						// Pinning step to 15 holds the attack until the enemy is on screen; 15 is
						// not below 15, so the opening stage does not repeat either.
						step = 80 - stoppingPoint;
					}

				}
				//attack - casting action
				if (step > (stoppingPoint2 - stoppingPoint) && !step_check2) {
					WarningFxInstance = Instantiate(WarningFxPrefab);
					WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
					step_check2 = true;
				}
				//Spawn the Invokes
				if (step > (stoppingPoint2 + 40 - stoppingPoint) && !step_check1) {
					attacking = false;
					Vector3 offset = new Vector3(Random.Range(-1f, 1f), 0f, 0f);
					// spawnCounter both indexes the array and counts orbs, and the random offset
					// places each orb up to 1 unit left or right of the marked spot.
					attack_obj_instance[spawnCounter] = Instantiate(attack_obj_prefab) as GameObject;
					attack_obj_instance[spawnCounter].transform.position = PlayerPos + offset;
					spawnCounter ++;
					step_check1 = true;
				}
				//check to see if more spawn or not
				if (step > (stoppingPoint2 + 42f - stoppingPoint)) {
					// Each pass beyond 207 rewinds step to 204 and clears step_check1, so the
					// spawn at 205 fires again; after 20 orbs, step jumps to 236, beyond the end
					// threshold of 235.
					if (spawnCounter < 20) {
						step = stoppingPoint2 + 39 - stoppingPoint;
						step_check1 = false;
					} else {
						step = stoppingPoint2 + 71f - stoppingPoint;
					}
				}
				//end attack
				if (step > (stoppingPoint2 + 70 - stoppingPoint)) {
					// When step passes 235, the cycle returns to its start; step 0 means the
					// opening stage runs next once the enemy is alert again.
					ResetAlert();
					ResetChecks();
					if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Horned Bakman Idle (7)")) {
						anim.Play("Horned Bakman Idle (7)", -1, 0f);
						anim.SetInteger("animID", 7);
					}
					spawnCounter = 0;
					step = 0;
				}
		    }
		}
	}
}
