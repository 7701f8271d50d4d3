/*
 * Drives a companion that follows the player. Each physics step outside pause and cutscenes moves
 * the CharacterController by moveSpd plus a downward speed. The same step counts AIBuffer down at
 * 60 per second. Once AIBuffer reaches zero, the partner picks one action and reloads the buffer:
 * idle near the player, warp when too far, or run toward them.
 */
using UnityEngine;
public class PartnerAI : MonoBehaviour
{

	public Vector3 moveSpd = new Vector3(1,0,0);
	public Vector3 facingDirection = new Vector3(1,0,0);
	public Vector3 playerDistance;
	public BaseNPCProperties NPCProperty;
	private Animator anim;

	public float AIBuffer;
	public bool actionCheck;
	public bool enemyInRange;
	public bool playerInRange;
	private CharacterController charactercontroller;
	public ParticleSystem WarpFx;


	void Awake()
	{
		anim = GetComponent<Animator>();
		charactercontroller = GetComponent<CharacterController>();
		NPCProperty = GetComponent<BaseNPCProperties>();
	}


	/// <summary>
	/// BattleIdle restarts only when it is not already playing, so repeated calls while the partner
	/// stays near the player keep the loop running.
	/// </summary>
	public void Idle()
	{
		anim.SetInteger("animID",1);
		if(!anim.GetCurrentAnimatorStateInfo(0).IsName("BattleIdle"))
			anim.Play("BattleIdle",-1,0);
		MoveStop();
	}

	private void Move()
	{
		if(MainScr.PlayerObj.transform.position.x > transform.position.x)
			facingDirection = new Vector3(1,0,0);
		else
			facingDirection = new Vector3(-1,0,0);

		NPCProperty.facingDirection = facingDirection;

		if(anim.GetInteger("animID") != 3)
		{
			anim.SetInteger("animID",3);
			anim.Play("Run",-1,0);
		}
		moveSpd = new Vector3(4.5f*facingDirection.x,0,0);
	}

	private void MoveStop()
	{
		moveSpd = new Vector3(0,0,0);
	}
	
	void Warp()
	{
		WarpFx.Play();
		// Snaps to the player's x and y with z fixed at -98, then refreshes the distance so
		// playerInRange matches the new spot.
		transform.position = new Vector3(MainScr.PlayerObj.transform.position.x,MainScr.PlayerObj.transform.position.y,-98);
		UpdatePlayerDistance();
		Idle();
	}

	void UpdatePlayerDistance()
	{
		playerDistance = transform.position - MainScr.PlayerObj.transform.position;
		playerDistance.z = 0;

		// A squared length of 4 sets the limit at 2 units: an offset of (1.5, 1.5) gives 4.5 and
		// counts as out of range.
		if(playerDistance.sqrMagnitude > 4)
		{
			playerInRange = false;
		}
		else
		{
			playerInRange = true;
		}
	}

	void CheckEnemyRange()
	{
		CommonEnemy[] enemies = GameObject.FindObjectsOfType<CommonEnemy>();
		Vector3 dist;
		float dis = 0;
		GameObject closest = null;

		foreach(CommonEnemy en in enemies)
		{
			dist = transform.position - en.transform.position;
			dist.z = 0;
			if(dist.sqrMagnitude < 4)
			{
				
			}
		}
	}
	
	float gravity;
	void FixedUpdate()
	{
		if(!MainScr.isGlobalPaused() && MainScr.sys_cutscene == 0)
		{
			PartnerUpdate();
		}
	}
	
	void PartnerUpdate()
	{
		gravity = MainScr.GlobalAirGravity;
		
		Vector3 movement = moveSpd*Time.deltaTime;
		// Gravity is subtracted afresh each step rather than accumulated, so the fall speed stays
		// at GlobalAirGravity.
		movement.y -= gravity*Time.deltaTime;
		charactercontroller.Move(movement);

		//AI
		if(AIBuffer > 0)
		{
			// At 60 per second, a buffer of 30 lasts half a second and a buffer of 90 lasts 1.5
			// seconds.
			AIBuffer -= 60*Time.deltaTime;
		}
		else if(AIBuffer <= 0)
		{
			AIBuffer = 0;
			actionCheck = false;
		}

		if(!actionCheck)
		{
			CheckEnemyRange();
			if(enemyInRange)
			{
				float rdm = Random.Range(10f,100f);
				AIBuffer = 300 + rdm;
				actionCheck = true;
			}
			else
			{
				UpdatePlayerDistance();
				if(playerInRange == true)
				{
					Idle();
					AIBuffer = 30;
					actionCheck = true;
				}
				else if(playerDistance.sqrMagnitude > 11*11 || Mathf.Abs(playerDistance.y) > 3.5f)
				{
					Warp();
					AIBuffer = 90;
					actionCheck = true;
				}
				else
				{
					Move();
					AIBuffer = 20;
					actionCheck = true;
				}
			}
		}
	}

}
