/*
 * Drives an enemy that hops in repeated cycles on top of the shared CommonEnemy logic. While
 * step2up is set, step2 counts frames at 60 per second. A cycle starts on the ground once step2
 * passes 10, facing the player when alert or a random side otherwise. It adds hop velocity from
 * 11, restores gravity and damps movement from 20, and restarts step2 at a random value after 30.
 * Being hurt shows the hidden objects, plays the alert sound once and halts the cycle.
 */
using UnityEngine;

public class TentacleSkullBehaviour : CommonEnemy
{
	[Header("--TentacleSkullBehaviour--")]
	
	public bool ActiveByDefault = true;
	public bool DisableAlert;
	
	public HitboxConfirm AlertHitboxComponent;
	
	public bool AlertEventCheck;
	
	public float step2;
	public float attackStep;
	
	public AudioClip[] sfx;
	
	
	
	Animator anim;
	
	Vector3 init_forward;

	bool
		step_check1,
		step_check2,
		step_check3,
		step_check4,
		step_check5,
		step_check6;
	
	Vector3 targetPos;
	Vector3 finalDir;
	
	
	public GameObject ac;
	public GameObject col;
	//-------------------------
	
	protected override void Awake(){
		base.Awake();
		anim = GetComponent<Animator>();
		init_forward = transform.forward;
		
		// An inactive start plays a fake idle and hides ac and col until the enemy is hurt while
		// alive; step2up stays false, so no hop cycle runs before then.
		if (!ActiveByDefault){
			anim.Play("FakeIdle", -1, 0f);
			ac.transform.gameObject.SetActive(false);
			col.transform.gameObject.SetActive(false);
		}else{
			step2up = true;
			anim.Play("Idle", -1, 0f);
		}
		
		
		if (DisableAlert){
			AlertHitboxComponent.enabled = false;
		}
		
		
		anim.SetInteger("animID", 1);
		
		
	}
	
	
	void AnimationEnd(){
	
			
	}
	
	
	protected override void SetHurtAnimation(){
		
	}
	
	//----
	// Set face for animation "0"
	void SetStandardFace(){
		hurt = false;
		
	}
	
	
	
	
	// Reset attack when hurt
	void SetHurtFace(){
		
		ResetChecks();
		airGravity = MainScr.GlobalAirGravity;
		velocity = Vector3.zero;
		
		
	}
	
	
	
	// Start Attack
	void SetAttackFace(){
		
	}
	
	//-----
	// Close attack data
	void ResetChecks(){
		step_check1 = false;
		step_check2 = false;
		step_check3 = false;
		step_check4 = false;
		step_check5 = false;
		step_check6 = false;
	}
	
	
	// Update is called once per frame
	protected override void Update(){
		base.Update();

	}
	
	protected override void FixedUpdate(){
		
		
		base.FixedUpdate();
		//--------------------------------
		if (!MainScr.isGlobalPaused()){
			
			if (hurt){
				if (!dead){
					ac.transform.gameObject.SetActive(true);
					col.transform.gameObject.SetActive(true);
				}
				if (!AlertEventCheck){
					MainScr.audioHandler.PlayOneShot(source, sfx[0], AudioHandler.AudioType.SFX);
					AlertEventCheck = true;
				}
				
					anim.Play("Hurt", -1, 0f);
					airGravity = MainScr.GlobalAirGravity;
					ResetChecks();
					step2 = 0f;
					step2up = false;
				
			}
			
			if (alert){
				// Alert starts the cycle only when the inherited step counter is positive.
				if (step > 0) step2up = true;
			}
			
			if (step2up){
				step2 += 60f * Time.deltaTime;
				
				// start attack
				if (step2 > 10f && charactercontroller.isGrounded && !step_check1){
					
					
					// Attack or wander
					if (alert){
						if (!AlertEventCheck){
							MainScr.audioHandler.PlayOneShot(source, sfx[0], AudioHandler.AudioType.SFX);
							anim.Play("Alert", -1, 0f);
							// Setting step2 to -90 means about 100 frames pass before the hop
							// impulse at 11, leaving time for the alert animation.
							step2 = - 90f;
							AlertEventCheck = true;
						}else{
							anim.Play("Idle", -1, 0f);
						}
						
						FacePlayer();
						
					}else{
						int rnd = Random.Range(0, 2);
						if (rnd == 1){
							facingDirection.x = 1;
						}else{
							facingDirection.x = -1;
						}
					}
					velocity = new Vector3(velocity.x, 0f, 0f);
					// Gravity is cut to a fifth for the hop and restored once step2 passes 20.
					airGravity /= 5f;
					step_check1 = true;
				}
				
				
				
				if (step2 > 11f && step_check1){
					// Added every frame while step_check1 holds, including after 20, where the
					// lerp then pulls velocity toward zero.
					velocity.x += (1f + Random.Range(0f, 2f)) * facingDirection.x;
					velocity.y += 0.4f + Random.Range(0f, 0.2f);
				}
				
				
				if (step2 > 20f){
					
					airGravity = MainScr.GlobalAirGravity;
					velocity = Vector3.Lerp(velocity, Vector3.zero, 15f * Time.deltaTime);
				}
				
				// End attack and reset
				
				if (step2 > 30f){
					
					// On average one reset in four plays the second sound, at a pitch between 0.6
					// and 1.
					int rndsz = Random.Range(0, 4);
					if (rndsz == 1){
						source.pitch = Random.Range(0.6f, 1f);
						MainScr.audioHandler.PlayOneShot(source, sfx[1], AudioHandler.AudioType.SFX);
					}
					
					
					ResetChecks();
					// Restarts between -9 and 30 to vary the pause; for example, a roll of 5.3
					// rounds up to 6, giving -4 and about 14 frames before the next cycle at 10.
					step2 = - 10f+Mathf.Ceil(Random.Range(0f, 40f));
					
				}
			}
		}
		
	}
}
