/*
 * Runs an archer frog enemy and the arrows it fires. FrogBowBehaviour drives a cycle from the
 * inherited step counter. While the frog is visible, it either walks back when the player is
 * within 4 units horizontally, or faces the player, shows a decoy arrow and plays its attack.
 * Later in the cycle it spawns a FrogArrow aimed at the player's x, then resets. Each FrogArrow
 * flies along its given direction until it hits the player or a layer-0 obstacle. It then sticks,
 * disables its damage and collider, and hides its mesh when the target moves, disappears or a door
 * it hit opens.
 */
using System;
using UnityEngine;

public class FrogArrow : MonoBehaviour
{
	public float speed;

	public Vector3 targetPos;
	public Vector3 finalDir;

	public GameObject ProjectileFx;
	public GameObject ProjectileFx2;

	public AudioClip sfx;
	
	bool instantlyDisableMesh;
	bool destroyed;
	bool stepCheck;
	
	float step;

	GameObject ObjHit;
	Vector3 ObjHitPos;

	Door door;

	private AudioSource source;
	private EnemyDamage ed;
	private BoxCollider bc;
	private MeshRenderer mr;
	
	// Use this for initialization
	void Start () 
	{
		source = GetComponent<AudioSource>();
		ed = GetComponent<EnemyDamage>();
		bc = GetComponent<BoxCollider>();
		mr = transform.GetChild(0).GetComponent<MeshRenderer>();
		MainScr.audioHandler.PlayOneShot(source, sfx, AudioHandler.AudioType.SFX);
	}
	
	// Update is called once per frame
	void FixedUpdate () 
	{
		if (!MainScr.isGlobalPaused())
		{
			// finalDir points from the target back to the arrow, so the minus sign sends it
			// forward. From (0, 2, -98) toward (5, 2, -98), finalDir is (-1, 0, 0) and the arrow
			// moves along +x.
			transform.position += -1.0f * speed * finalDir * 60.0f * Time.deltaTime;

			if (stepCheck)
			{
				speed = 0.0f;
				step += 60.0f * Time.deltaTime;
			}

			// After a hit, step must pass 2 before DestroySelf runs once through the destroyed
			// latch. The object itself is removed only after 5000.
			if (step > 2 && destroyed == false)
			{
				DestroySelf();
				destroyed = true;
			}
			
			if (step > 5000) 
				Destroy(gameObject);
			
			if (stepCheck)
			{
				// While stuck, the arrow hides at once if the object it hit is gone or has moved
				// from the recorded position, or if the door it hit has opened.
				if (ObjHit == null || ObjHit.transform.position != ObjHitPos)
				{
					
					instantlyDisableMesh = true;
					DestroySelf(); 
				}
				
				if (door != null)
					if (door.open)
					{
						instantlyDisableMesh = true;
						DestroySelf(); 
					}
			}
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		// A player hit disables the collider, records the hit object and hides the mesh straight
		// away.
		if (other.GetComponent<PlayerScr>()) 
		{
			bc.enabled = false;

			ObjHit = other.transform.gameObject;
			ObjHitPos = other.transform.position;

			stepCheck = true;
			
			instantlyDisableMesh = true;
		}
		
		// Other hits count only on layer 0 and only if the collider carries none of the listed
		// component types. The arrow remembers a parent Door so it can vanish when the door opens.
		if (other.GetComponent<Collider>().gameObject.layer == 0)
		{
			if (!other.GetComponent<AntiDamageCollision>() && !other.GetComponent<WindowsThatBreak>() && !other.GetComponent<EnemyDamage>() && !other.GetComponent<PlayerDamage>()
			&& !other.GetComponent<TreasureChest>()  && !other.GetComponent<TriggerStatusEffect>())
			{
				ObjHit = other.transform.gameObject;
				ObjHitPos = other.transform.position;
				
				if (other.GetComponentInParent<Door>())
				{
					door = other.GetComponentInParent<Door>();
				}
				
				bc.enabled = false;
				stepCheck = true;
			}
		}
	}
	
	void DestroySelf()
	{
		ed.enabled = false;
		bc.enabled = false;
		
		if (instantlyDisableMesh)
		{
			mr.enabled = false;
		}
	}
}

public class FrogBowBehaviour : CommonEnemy 
{
	[Header("-----Archer Frog Stuff-----")]
	public bool stationary;
	public GameObject WpnHand;

	public GameObject decoyArrow;
	
	float rotate;

	private Animator anim;
	private GameObject attack_obj_instance;
	public GameObject attack_obj_prefab;
	private GameObject attack_decoy_instance;
	public GameObject attack_decoy_prefab;
	
	Vector3 init_forward;
	Vector3 targetPos;

	bool step_check1;
	bool step_check2;
	bool step_check3;
	
	Vector3 dist;
	
	BoxCollider bc;
	
	[Header("Sounds - Specific")]
	public AudioClip[] sfx;
	
	protected override void Awake()
	{
		base.Awake();
		bc = GetComponent<BoxCollider>();
		anim = GetComponent<Animator>();
		init_forward = transform.forward;
		anim.SetInteger("animID", 1);
		anim.Play("Idle (1)", -1, 0);
		decoyArrow.transform.gameObject.SetActive(false);
	}

	protected override void SetHurtAnimation()
	{
		// animID 4 marks the hurt state, and the Hurt state plays from its start.
		anim.SetInteger("animID", 4);
		anim.Play("Hurt (4)", -1, 0);
	}
	
	void AnimationEnd()
	{
		anim.Play("Idle (1)", -1, 0);
		anim.SetInteger("animID", 1);
	}

	void SetStandardFace()
	{
		hurt = false;
	}
	void SetHurtFace()
	{
		ResetChecks();
	}

	void SetAttackFace()
	{
	}

	void ResetChecks()
	{
		step_check1 = false;
		step_check2 = false;
		step_check3 = false;
	}

	protected override void Update () 
	{
		base.Update();
	}

	protected override void FixedUpdate () 
	{
		base.FixedUpdate();

		if (!MainScr.isGlobalPaused())
		{
			// Each tick while hurt, the attack latches are cleared and the decoy is hidden, so an
			// interrupted attack starts the cycle over.
			if (hurt == true)
			{
				ResetChecks();
				decoyArrow.transform.gameObject.SetActive(false);
			}
			
			if (anim.GetCurrentAnimatorStateInfo(0).IsName("Backwalk (3)"))
			{
				FacePlayer();
				
				// Moves opposite to facing, which FacePlayer points at the player. Facing +1 gives
				// velocity x of -2, away from the player.
				float bwalk_spd = -2.0f;
				velocity = new Vector3(facingDirection.x * bwalk_spd, velocity.y, 0);
			}
			
			const float decay = 60.0f;
			
			if (step > 0.0f && step < 5.0f && alert == true)
			{
				velocity = new Vector3(0, velocity.y, 0);
				FacePlayer();
			}
			
			if (step > decay + 5.0f)
			{
				if (step_check3 == false)
				{
					
					if (MainScr.CameraScript2D.IsBoundsInView(bc.bounds))
					{
						dist = transform.position - MainScr.PlayerObj.transform.position;
						dist.y = 0;
						dist.z = 0;
						
						const float length = 4.0f;
						
						// Horizontal distance is compared squared against 16. At 3 units (9) the
						// frog walks back; at 5 units (25) it attacks. At exactly 4 neither branch
						// runs, but step_check3 is still set. A stationary frog always takes the
						// attack branch.
						if (dist.sqrMagnitude < length*length && stationary == false)
						{
							if (anim.GetInteger("animID") != 3)
							{
								anim.Play("Backwalk (3)", -1, 0);
								anim.SetInteger("animID", 3);
							}
						}
						
						if (dist.sqrMagnitude > length*length || stationary == true)
						{
							velocity = new Vector3(0, velocity.y, 0);
							FacePlayer();
							attacking = true;
							decoyArrow.transform.gameObject.SetActive(true);
							anim.Play("Attack (2)", -1, 0);
							anim.SetInteger("animID", 2);
							
							// The arrow's yaw follows facing: 0 when facing -1 and 180 when facing
							// +1. targetPos is fixed here at the player's x, 1.9 above the frog
							// and at z -98.
							if (facingDirection.x == -1)
							{
								rotate = 0;
							}
							
							else if (facingDirection.x == 1)
							{
								rotate = 180;
							}
							
							targetPos = new Vector3(MainScr.PlayerObj.transform.position.x, transform.position.y + 1.9f, -98.0f);
						}
						
						step_check3 = true;
					}
					
					else if (!MainScr.CameraScript2D.IsBoundsInView(bc.bounds))
					{
						// When off camera, step is set back to decay, below the decay + 5
						// threshold, so this pass fires nothing and the later thresholds are not
						// reached.
						step = decay;
					}
				}
			}
			
			if (step > decay + 40.0f + 25.0f)
			{
				// Fires once per cycle after 125, unless the frog is still back-walking. The arrow
				// spawns at the hand, 1.9 higher and at z -98, and is given the enemy link,
				// rotation, target and normalized direction.
				if (step_check1 == false && anim.GetInteger("animID") != 3)
				{
					decoyArrow.transform.gameObject.SetActive(false);
					attack_obj_instance = Instantiate(attack_obj_prefab) as GameObject;
					attack_obj_instance.transform.position = new Vector3(WpnHand.transform.position.x, WpnHand.transform.position.y + 1.9f, -98.0f);
					
					attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
					attack_obj_instance.transform.rotation = Quaternion.Euler(0, rotate, 0);
					
					FrogArrow arrow = attack_obj_instance.GetComponent<FrogArrow>();
					arrow.targetPos = targetPos;
					arrow.finalDir = Vector3.Normalize(arrow.transform.position - arrow.targetPos);
					attacking = false;
					step_check1 = true;
				}
			}
			
			// After 150 the alert and latches are cleared and step returns to 0, ending the cycle.
			if (step > decay + 65.0f + 25.0f)
			{
				ResetAlert();
				ResetChecks();
				step = 0.0f;
			}
		}
	}
}
