#pragma warning disable 649
#pragma warning disable 414

using System;
using UnityEngine;

/// <summary>
/// Timed player hitbox driven by a frame counter. Every frame field below is compared against step,
/// which counts 60 per second of game time, so the frame numbers mean sixtieths of a second.
/// </summary>
public class PlayerDamage : MonoBehaviour {

	[Header("Debug")]
	public bool show_debug_info = false;

	[Header("General")]
	public bool active;						// If the hitbox is active
	public float step;						// Processing
	private Vector3 init_pos;				// Initial position
	public int first_active_frame;			// When the hitbox is active for the first time, counting from the spawn step
	public int last_active_frame;			// Frame when it's no longer active
	public int firstTrailFrame;				// First frame when the trail of the hitbox will show
	public int lastTrailFrame;				// Frame when the trail stops showing up
	public int death_frame;					// When the object auto-destructs
	public int move_frame;						// Frame that step needs to be in order for move_amt to get added to the player
	public int move_amt;						// Amount of added to forward velocity after time in "move_frame"
	public int move_amtAir;                     // Amount of added to forward velocity after time in "move_frame" in air
	public bool ResetPlayerGravity;				// If true will reset the player's gravity every frame until the moment this game object is destroyed, forcing it back to 1
	private bool move_check;

    [Header("Movement")]
    public bool useFloatSystem = true;
    public float airMovementReducer = 4.0F;
    public bool pauseOnEnemyDeath = true;
    public bool useCurvesSystem;
    public AnimationCurve curve;
    public float curveTimerSpeed;
    public float curveTimer;
    public float curveVal;

    [Header("Other properties")]
    public bool detachFromPlayer;			// Hitbox detaches and stays at the location where it was first spawn
	public bool destroyWhenPlayerHurt;
	public bool dashCounter;				// If true, this attack can be thrown during a dash sequence
	public float stun_amt;					// Damage the player deals to itself to in order to get stun
	public bool GrantsHyperArmor;			// Self explanatory
    public bool UpperwardsMomentum;
    public float UpperwardsMomentumValue = 10;
    public int PhysDmg = 10;			    // The amount of damage the hitbox deals
	public int MagDmg;						// Magic Damage
	public Vector2 EnemyKnockback = new Vector2(5, 1.8f);
	public int hp = 1;						// Hitbox is destroyed when it takes enough blows
	public DamageType DmgType;
	public bool ignoreHitEvent;				// If true, it will send the hitscan results to another receiver script
    public Property specialProperty;
    public bool rangedAttack;

    public AudioClip SFX;
    public Vector2 sfxPitchRange = new Vector2(1,1);
    public GameObject soundInstance;
    public GameObject soundPrefab;

    public int FreezeFrameValue;
    public int ScreenshakeValue;
    public int ScreenshakeDuration;

    private Platformer3D p3d;

    private BoxCollider bc;

    [Header("--TRANSFORMS TO ACTIVATE AT SPECIFIC FRAMES--")]
    public GameObject tta;
	public float ttaf;
    public float MultiplierDMGtoTTA = 1;

    public enum DamageType {
        Physical,
        Magical,
        Both,
        None
    }

    public enum Property {
        None,
        Healing,
        FireDmg,
        PierceDefense,
        EnemySpike
    }
	/// <summary>
	/// The collider starts disabled so nothing is hit before first_active_frame. EnemySpike
	/// hitboxes skip this and keep their collider as it is.
	/// </summary>
	private void Awake() {
        bc = GetComponent<BoxCollider>();
        if (specialProperty != Property.EnemySpike) {
            bc.enabled = false;
        }

        init_pos = transform.position;

        if (MainScr.PlayerObj != null) {
            p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
            // Armour is cleared at spawn. FixedUpdate grants it again during the active window.
            p3d.hyperarmorOn = false;
        }
	}
	void Start(){
        if (detachFromPlayer) {
            transform.parent = null;
        }

        // p3d is set only in Awake, so this needs MainScr.PlayerObj to have existed at spawn.
        if (ResetPlayerGravity) {
            p3d.resetGravity = true;
        }
        
	}

    /// <summary>
    /// Drops hyperarmour if the hitbox goes away before the step-60 cap below removes it.
    /// </summary>
    void OnDestroy() {
        active = false;
        if (p3d != null && specialProperty != Property.EnemySpike) {
            if (GrantsHyperArmor || p3d.hyperarmorAlwaysOn) {
				if(p3d.hyperarmorOn){
					p3d.hyperarmorOn = false;
				}
            }
        }
    }

	void FixedUpdate () {
        if(!MainScr.isGlobalPaused()){
            //Update steps
            step += 1* Time.deltaTime * 60;

            if (useCurvesSystem) {
                //Update timer
                curveTimer += curveTimerSpeed * 60 * Time.deltaTime;

                //Evaluate the curve at the timer
                
                curveVal = curve.Evaluate(curveTimer);

                //Set Platformer forward velocity to the value of the curve
                p3d.forwardExtraVelocity.x = curveVal * p3d.facingDirection.x;
            }
           
            // Runs on every tick past ttaf and copies the rounded, scaled damage each time. For
            // example, 10 × 1.5 gives 15.
            if(step > ttaf && tta != null){
				tta.transform.gameObject.SetActive(true);
				PlayerDamage a = tta.GetComponentInChildren<PlayerDamage>();
				if(a != null){
					a.PhysDmg = (int)Mathf.Round(PhysDmg * MultiplierDMGtoTTA);
					a.MagDmg = (int)Mathf.Round(MagDmg * MultiplierDMGtoTTA);
					a.DmgType = DmgType;
				}
            }
            // move_check is set only in the float branch. With useFloatSystem off, the upward
            // block repeats on every tick past move_frame.
            if (step > move_frame && !move_check) {
                if (UpperwardsMomentum) {
                    p3d.ClearVelocities(false);
                    p3d.moveDirection.y = UpperwardsMomentumValue * p3d.doubleJumpAdjustment;
                    p3d.charactercontroller.Move(Vector3.zero);
                    p3d.DoClamp(false);
                }
                if (useFloatSystem) {
                    float intendedVelocity;
                    if (p3d.Grounded) {
                        intendedVelocity = move_amt * p3d.facingDirection.x;
                    }
                    else {
                        intendedVelocity = move_amtAir * p3d.facingDirection.x;
                    }
                    // This assigns rather than adds, so it replaces any curve value written
                    // earlier in the same tick.
                    p3d.forwardExtraVelocity.x = intendedVelocity;

                    move_check = true;
                }

            }
			
			// The window is inclusive at both ends. The sound and the collider switch on once, on
			// the first tick inside it, guarded by active.
			if(step >= first_active_frame && step <= last_active_frame) {

                if (ResetPlayerGravity) {
                    p3d.resetGravity = true;
                }

                if (!active) {
                    if(soundPrefab != null) {
                        soundInstance = Instantiate(soundPrefab) as GameObject;
                        soundInstance.transform.position = transform.position;
                        AudioSource audioSrc = soundInstance.GetComponent<AudioSource>();
                        audioSrc.pitch = UnityEngine.Random.Range(sfxPitchRange.x, sfxPitchRange.y);
                        MainScr.audioHandler.PlayOneShot(audioSrc, SFX, AudioHandler.AudioType.SFX);
                    }
                    bc.enabled = true;
                    active = true;
                }
			}

			else if(step > last_active_frame && active) {
                // EnemySpike hitboxes stay active after the window, and death_frame never destroys
                // them.
                if (specialProperty != Property.EnemySpike) {
                    bc.enabled = false;
                    active = false;
                }
			}

            if (step >= 0 && step <= last_active_frame && specialProperty != Property.EnemySpike) {
                if (MainScr.PlayerObj != null) {
                    if (GrantsHyperArmor || p3d.hyperarmorAlwaysOn) {
                        p3d.hyperarmorOn = true;
                    }
                }
            }

            // Hard cap: armour ends after 60 steps, one second, even if last_active_frame is
            // later. This runs after the grant above, so it wins within the same tick.
            if (step > 60 && specialProperty != Property.EnemySpike) {
                p3d.hyperarmorOn = false;
            }

            if (step > death_frame && specialProperty != Property.EnemySpike) {
                Destroy(gameObject);
            }
        }
	}
	/// <summary>
	/// Feeds the current values back in, so each call builds on the previous result.
	/// </summary>
	public void ApplyDamageMods(){
		PhysDmg = p3d.GetCalculatedPhysAttack(PhysDmg,add_phys_attack_stats: true);
		MagDmg = p3d.GetCalculatedMagAttack(MagDmg,add_mag_attack_stats: true);
	}
}
