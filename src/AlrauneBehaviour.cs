/*
 * Drives an enemy that closes in on the player and fires a timed burst of three projectiles. It
 * has two optional variants: one stays hidden until alerted and then appears with effects, and one
 * plays a single line of dialogue when the player comes near. FixedUpdate runs the logic off two
 * counters: step from the base enemy, and step2, which is counted here. Shoot aims each projectile
 * at a target position that is latched when the attack warning appears.
 */
using UnityEngine;

public class AlrauneBehaviour : CommonEnemy {
	[Header("--ALRAUNE--")]
	public bool PrincessAlraune;
	public bool dialogue = true;
	public bool PrisonerAlraune;
	public float step2;
	public float attackStep;
	public GameObject WeaponInstance;
	public GameObject attack_obj_prefab;
	public GameObject spawnParticle;
	public AudioClip[] sfx;
	Animator anim;
	GameObject attack_obj_instance;
	Vector3 init_forward;
	bool step_check1, step_check2, step_check3, step_check4, step_check5, step_check6;
	bool alertSound;
	Vector3 targetPos;
	Vector3 finalDir;
	bool spawned;
	public AfterImage gc;
	BoxCollider bc;
	public GameObject ac;
	public GameObject col;
	public bool spawnedDia;
	public string dia;
	Vector3 dist;
	public GameObject main;

	/// <summary>
	/// For the hidden variant, the model starts inactive because spawned is still false here, and
	/// the box collider is cached so the spawn block in FixedUpdate can enable it.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		if (PrincessAlraune) {
			bc = GetComponent<BoxCollider>();
			ModelObj.transform.gameObject.SetActive(spawned);
			FacePlayer();
		}
		else if (gc != null) {
		}
		anim = GetComponent<Animator>();
		init_forward = transform.forward;
		if (anim != null) {
			// animID tracks the current animation (1 idle, 2 attack, 4 hurt), and AnimationEnd
			// reads it back to decide what to reset.
			anim.SetInteger("animID", 1);
			if (PrisonerAlraune)
				anim.Play("PrisonerIdle", -1, 0);
			else
				anim.Play("Idle", -1, 0);
		}
	}

	void AnimationEnd()
	{
		if (anim.GetInteger("animID") == 4) {
			anim.Play("Idle", -1, 0);
			anim.SetInteger("animID", 1);
		}
		else if (anim.GetInteger("animID") == 2) {
			anim.Play("Idle", -1, 0);
			anim.SetInteger("animID", 1);
			ResetChecks();
			// Setting step to -30 keeps both the chase (step > 0) and the attack trigger
			// (attack_range && step > 0) shut until step is positive again, which gives a pause
			// after each burst.
			step = -30f;
			step2 = 0;
			step2up = false;
			attacking = false;
		}
	}
	protected override void SetHurtAnimation()
	{
		if (!PrisonerAlraune && anim != null)
		{
			anim.SetInteger("animID", 4);
			anim.Play("Hurt", -1, 0);
		}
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
		step_check4 = false;
		step_check5 = false;
		step_check6 = false;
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
			// This runs once: spawned latches true at the end, so later alerts don't replay the
			// appearance.
			if (PrincessAlraune && alert && !spawned)
			{
				bc.enabled = true;
				ac.transform.gameObject.SetActive(true);
				col.transform.gameObject.SetActive(true);
				spawnParticle.transform.gameObject.SetActive(true);
				spawnParticle.GetComponent<ParticleSystem>().Play();
				ModelObj.transform.gameObject.SetActive(true);
				CameraScript.VerticalshakeScreen(30, 15, 0, 30);
				MainScr.audioHandler.PlayOneShot(source, sfx[0], AudioHandler.AudioType.SFX, false, true, 0);
				FacePlayer();
				if (gc != null)
				{
				}
				step = -30;
				spawned = true;
			}

			if (PrisonerAlraune)
            {
				if (main == null)
					main = MainScr.MainObj;

				// Only horizontal distance counts because y is zeroed, so the sqrMagnitude < 49
				// test below means within 7 units on the ground plane.
				dist = transform.position - MainScr.PlayerObj.transform.position;
				dist.y = 0;
				if (!spawnedDia && dist.sqrMagnitude < 49 && dialogue) {
					var DialogueManager = main.GetComponent<DialogueManager>();
					DialogueManager.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
					DialogueTextWait TextWait = new DialogueTextWait(MainScr.GetString(dia), transform.gameObject, new Vector2(0, -0.5f), 60f);
					TextWait.SetUnclamp(true);
					DialogueManager.push(TextWait);
					DialogueManager.init();
					spawnedDia = true;
				}

			}

			if (step > 0 && !attack_range && !attacking)
			{
				FacePlayer();

				if (anim != null)
				{
					if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
					{
						anim.Play("Idle", -1, 0);
						anim.SetInteger("animID", 1);
					}
				}
				// The chase target keeps this enemy's own z and sits one unit below the player.
				// Lerping by 0.3 times deltaTime closes only a small part of the gap each tick, so
				// the enemy drifts rather than snaps.
				Vector3 pos = new Vector3(MainScr.PlayerObj.transform.position.x, MainScr.PlayerObj.transform.position.y - 1, transform.position.z);
				transform.position = Vector3.Lerp(transform.position, pos, 0.3f * Time.deltaTime);
			}

			// A hurt cancels any attack in progress: the checks and step2 are cleared so the burst
			// restarts from the beginning, and the warning effect and the most recently spawned
			// projectile are removed.
			if (hurt == true)
			{
				ResetChecks();
				step2 = 0;
				step2up = false;
				if (WarningFxInstance != null)
				{
					Destroy(WarningFxInstance.gameObject);
				}
				if (attack_obj_instance != null)
				{
					Destroy(attack_obj_instance.gameObject);
				}
			}


			if (attack_range && step > 0)
			{
				step2up = true;
			}

			if (step2up)
			{
				if (gc != null)
				{
				}
				// step2 gains about 60 per second. With attackStep 20, the shots fire once step2
				// passes 20, 25 and 30, which is about 0.33, 0.42 and 0.5 seconds into the attack.
				step2 += 60.0f * Time.deltaTime;
				if (step2 > 4 && !attacking)
				{
					FacePlayer();
				}
				if (step2 > 5 && !step_check3)
				{
					// alertSound is never cleared, so this sound plays on the first attack only.
					if (!alertSound)
					{
						MainScr.audioHandler.PlayOneShot(source, sfx[1], AudioHandler.AudioType.SFX, false, true, 0);
						alertSound = true;
					}
					WarningFxInstance = Instantiate(WarningFxPrefab);
					WarningFxInstance.transform.position = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
					// The target is latched once per attack with z set to -100, so all three shots
					// aim at where the player stood when the warning appeared.
					targetPos = new Vector3(MainScr.PlayerObj.transform.position.x, MainScr.PlayerObj.transform.position.y + 1, -100);
					if (anim != null)
					{
						anim.Play("Attack", -1, 0);
						anim.SetInteger("animID", 2);
					}
					attacking = true;
					step_check3 = true;
				}
				if (step2 > attackStep && !step_check2) //spawn attack
				{
					Shoot();
					step_check2 = true;
				}
				if (step2 > attackStep + 5 && !step_check4) //spawn attack
				{
					Shoot();
					step_check4 = true;
				}
				if (step2 > attackStep + 10 && !step_check5) //spawn attack
				{
					Shoot();
					step_check5 = true;
				}
			}
		}
	}

	void Shoot()
	{
		Vector3 ObjPos = WeaponInstance.transform.position;
		if (forceZDepth)
		{
			ObjPos.z = zDepth;
		}
		MainScr.audioHandler.PlayOneShot(source, sfx[0], AudioHandler.AudioType.SFX, false, true, 0);
		attack_obj_instance = Instantiate(attack_obj_prefab);
		attack_obj_instance.transform.position = ObjPos;
		AlrauneProjectile script = attack_obj_instance.GetComponent<AlrauneProjectile>();
		script.targetPos = targetPos;
		// finalDir points from the target back to the spawn point, and the projectile moves along
		// the negated direction, so it travels toward the target.
		script.finalDir = Vector3.Normalize(attack_obj_instance.transform.position - script.targetPos);
		EnemyDamage Edmg = attack_obj_instance.transform.GetChild(0).GetComponent<EnemyDamage>();
		Edmg.enemy = GetComponent<CommonEnemy>();
		// Scales the spawned copy's damage by this enemy's attack_multiplier.
		Edmg.AttackDmg = Edmg.AttackDmg * attack_multiplier;
	}
}
