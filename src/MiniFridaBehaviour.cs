/*
 * Runs a hovering enemy that, once alerted, drops down and then reappears where the player stood
 * to land an attack there. The inherited step counter schedules the attack. Each stage fires once
 * when step passes its threshold, guarded by its step_check flag, and past 300 ResetChecks and
 * step = 0 start the cycle over. While not alerted the enemy drifts around its spawn point through
 * IdleMovement. Once alerted it moves by FridaSpd each tick, which the stages set and later damp,
 * and being hurt zeroes FridaSpd and clears the stage flags.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class MiniFridaBehaviour : CommonEnemy
{
	[Header("MiniFrida Stuff")]
	public GameObject FaceInstance;
	Animator anim;

	GameObject attack_obj_instance;
	public GameObject attack_obj_prefab;

	GameObject attackFXInstance;
	public GameObject attackFXPrefab;

	Vector3 init_forward;
	Vector3 initPos;

	bool step_check1;
	bool step_check2;
	bool step_check3;
	bool step_check4;
	bool step_check5;

	Vector3 PlayerPos;
	Vector3 FridaSpd;
	Vector2 speed;
	float hoverdist = 0.1f;
	/// <summary>
	/// The Vector3 to Vector2 casts drop z. moment is the per-tick speed change and maxspeed the
	/// strict speed limit on each axis.
	/// </summary>
	Vector2 moment = (Vector2)new Vector3(0.0001f, 0.0001f);
	Vector2 maxspeed = (Vector2)new Vector3(0.05f, 0.007f);

	[Header("Sounds - Specific")]
	public AudioClip[] sfx;

	protected override void Awake()
	{
		base.Awake();

		anim = GetComponent<Animator>();
		init_forward = transform.forward;
		initPos = transform.position;
		anim.SetInteger("animID", 1);
		anim.Play("Idle (1)", -1, 0f);
	}

	protected override void SetHurtAnimation() //Only Once after triggering the hurt condition this method is called
	{
		anim.SetInteger("animID", 2);
		anim.Play("Hurt (2)", -1, 0f);
	}

	void AnimationEnd()
	{
		if (anim.GetInteger("animID") == 2)
		{
			anim.Play("Idle (1)", -1, 0f);
			anim.SetInteger("animID", 1);
		}
	}

	void SetStandardFace()
	{
		FaceInstance.GetComponent<TextureSwap>().Swap(0);
		hurt = false;
	}
	void SetHurtFace()
	{
		ResetChecks();
		FaceInstance.GetComponent<TextureSwap>().Swap(1);
	}
	void SetAttackFace()
	{
	}

	void ResetChecks()
	{
		step_check1 = false;
		step_check2 = false;
		step_check3 = false;
		step_check4 = false;
		step_check5 = false;
	}

	void IdleMovement()
	{
		// The difference of two uniform draws lies between -0.15 and 0.15 and is redrawn every
		// tick, so the hover target jitters.
		float hoverrand = Random.Range(0.000f, 0.150f) - Random.Range(0.000f, 0.150f);
		float posx = initPos.x;
		float posy = initPos.y;
		// The y target sits hoverdist above the spawn height. Speed grows only if the result stays
		// below the cap: with speed.y at 0.0069, adding 0.0001 gives 0.007, which is not below
		// 0.007, so speed.y stays put.
		if (posy + hoverrand + hoverdist > transform.position.y && speed.y + moment.y < maxspeed.y)
		{
			speed.y += moment.y;
		}
		if (posy + hoverrand + hoverdist < transform.position.y && speed.y - moment.y > -maxspeed.y)
		{
			speed.y -= moment.y;
		}

		if (posx + hoverrand > transform.position.x && speed.x + moment.x < maxspeed.x)
		{
			speed.x += moment.x;
		}
		if (posx + hoverrand < transform.position.x && speed.x - moment.x > -maxspeed.x)
		{
			speed.x -= moment.x;
		}

		transform.position = new Vector3(transform.position.x + speed.x, transform.position.y + speed.y, transform.position.z);
	}

	protected override void Update()
	{
		base.Update();
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();

		if (!MainScr.isGlobalPaused())
		{
			if (hurt)
			{
				ResetChecks();
				FridaSpd = new Vector3(0, 0, 0);
			}

			if (!alert)
			{
				IdleMovement();
			}
			else
			{
				transform.position += FridaSpd;
			}
			
			if (step > 5 && !step_check1)
			{
				// The player position is captured once per cycle, and the warning at 100 and the
				// jump at 150 both use this snapshot rather than where the player is later.
				PlayerPos = MainScr.PlayerObj.transform.position;

				WarningFxInstance = Instantiate(WarningFxPrefab) as GameObject;
				WarningFxInstance.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 1f, this.transform.position.z);
				step_check1 = true;
			}

			if (step < 80 && alert)
			{
				FacePlayer();
			}

			if (step > 85 && !step_check2)
			{
				attacking = true;
				// The enemy falls one unit per tick until the stage at 150 replaces the speed.
				FridaSpd = new Vector3(0, -1, 0);
				step_check2 = true;
			}

			if (step > 86 && !step_check5)
			{
				soundInstance = Instantiate(soundPrefab) as GameObject;
				soundInstance.transform.position = this.transform.position;
				MainScr.audioHandler.PlayOneShot(soundInstance.GetComponent<AudioSource>(), sfx[0], AudioHandler.AudioType.SFX, false, true, 0);
				attackFXInstance = Instantiate(attackFXPrefab) as GameObject;
				attackFXInstance.transform.position = this.transform.position;
				// 625 is 25 squared, so the screen shakes only when the player is within 25 units.
				if ((transform.position - MainScr.PlayerObj.transform.position).sqrMagnitude < 625)
				{
					CameraScript.shakeScreen(15f, 8, 0, 30);
				}
				step_check5 = true;
			}

			if (step > 100 && !step_check3)
			{
				WarningFxInstance = Instantiate(WarningFxPrefab) as GameObject;
				WarningFxInstance.transform.position = PlayerPos;
				step_check3 = true;
			}

			if (step > 150 && !step_check4)
			{
				// Only X and Y jump to the snapshot, while its own z is kept.
				transform.position = new Vector3(PlayerPos.x, PlayerPos.y, this.transform.position.z);
				MainScr.audioHandler.PlayOneShot(source, sfx[0], AudioHandler.AudioType.SFX, false, true, 0);
				attack_obj_instance = Instantiate(attack_obj_prefab) as GameObject;
				attack_obj_instance.transform.position = this.transform.position;
				attackFXInstance = Instantiate(attackFXPrefab) as GameObject;
				attackFXInstance.transform.position = this.transform.position;

				FridaSpd = new Vector3(0, 0.5f, 0);
				if ((transform.position - MainScr.PlayerObj.transform.position).sqrMagnitude < 625)
				{
					CameraScript.shakeScreen(15f, 8f, 0, 30);
				}
				attacking = false;

				step_check4 = true;
			}

			if (step > 151)
			{
				// At a 0.02 s fixed step the lerp factor is 0.6, so the 0.5 upward push becomes
				// 0.2, then 0.08, and so on.
				FridaSpd = Vector3.Lerp(FridaSpd, Vector3.zero, 30 * Time.deltaTime);
			}

			if (step > 300)
			{
				ResetChecks();
				anim.SetInteger("animID", 1);
				step = 0;
			}
		}
	}
}
