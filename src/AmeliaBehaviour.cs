/*
 * Runs a boss fight as a state machine keyed by pattern. Setup raises the boss bar, closes the
 * doors, locks the camera and queues the opening dialogue. The boss then alternates between an
 * idle phase and an attack that spawns two hit objects, and finally enters a death phase. Each
 * pattern acts when the base class step counter passes thresholds, with step_checks making each
 * action fire once per visit. EnemyDeath switches to the death pattern and queues the closing
 * dialogue.
 */
using UnityEngine;

public class AmeliaBehaviour : CommonEnemy {
	[Header("AmeliaBehaviour")]
	public int pattern; // 0 = Setup, 1 = Idle, 2 = Attack, 3 = Death
	float step2;
	public GameObject[] Doors;
	public GameObject PostCutscene;
	public GameObject DeathFX;
	public GameObject FaceInstance;
	public AudioClip[] frikkaSFX;
	public GameObject attack_obj_instance;
	public GameObject[] attack_obj_prefab;
	public Animator anim;
	/// <summary>
	/// The patterns use only indices 0 and 1. ResetChecks clears every entry and also zeroes step2.
	/// </summary>
	public bool[] step_checks;
	Vector3 initPos;
	Vector3 init_forward;
	Vector3 dist;
	GameObject main;

	protected override void Awake()
	{
		base.Awake();
		p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
		main = MainScr.MainObj;
		anim = GetComponent<Animator>();
		anim.Play("IdleBattle", -1, 0);
		init_forward = transform.forward;
		initPos = transform.position;
		step_checks = new bool[32];
		ResetChecks();

	}

	void AnimationEnd()
    {

	}
	protected override void SetHurtAnimation()
	{
		anim.Play("Hurt", -1, 0);
	}
	void SetHurtFace()
	{
		ResetChecks();
		int Expression = FaceInstance.GetComponent<FaceAnimation>().HurtFace;
		FaceInstance.GetComponent<FaceAnimation>().SetFace(Expression);
	}

	void SetStandardFace()
	{
		int Expression = FaceInstance.GetComponent<FaceAnimation>().StandardFace;
		FaceInstance.GetComponent<FaceAnimation>().SetFace(Expression);
		hurt = false;
	}

	void ResetChecks()
	{
		for (int i = 0; i < step_checks.Length; i++)
		{
			step_checks[i] = false;
		}
		step2 = 0;
	}

	void MusicStarts()
    {
		MainScr.MusicControllerObj.GetComponent<MusicController>().PlaySong(37,true, false);
    }

	void Pattern00()
    {
		if (step > 1)
        {
			BossNamesScr.bossname = "boss_09";
			BossHPBarScr.BossEnemyComponent = GetComponent<AmeliaBehaviour>();
			BossHPBarScr.active = true;
			BossDropItem = true;
			MainScr.CamMotherObj.GetComponent<CameraScript2D>().lockToQuadrants = true;
			for (int i=0; i < Doors.Length;i++)
            {
				Doors[i].transform.gameObject.SetActive(true);
            }
			FacePlayer();
			// Starting at -150 stretches the first idle: Pattern01 waits until step passes 125,
			// which is 275 step units instead of 125 and leaves room for the opening dialogue.
			step = -150;
			pattern = 1;
			DialogueManager script = main.GetComponent<DialogueManager>();
			// The queue runs in order: a wait of 120, then the music, then the voiced line.
			script.push(new DialogueWait(120));
			script.push(new DialogueFunction(MusicStarts));
			script.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
			script.push(new DialogueTextWait(MainScr.GetString("amelia_bossdia_01"), transform.gameObject, new Vector2(0,2), 90f));
			script.init();
		}
    }

	void Pattern01()
    {
		if (step > 5 && !step_checks[0])
        {
			FacePlayer();
			if (!anim.GetCurrentAnimatorStateInfo(0).IsName("IdleBattle"))
            {
				anim.Play("IdleBattle", -1, 0);
            }
			step_checks[0] = true;
        }
		if (step > 125)
        {
			step = 0;
			pattern = 2;
			ResetChecks();
        }
    }

	void Pattern02()
	{
		if (step > 5 && !step_checks[0])
		{
			FacePlayer();
			if (!anim.GetCurrentAnimatorStateInfo(0).IsName("IdleBattle"))
			{
				anim.Play("IdleBattle", -1, 0);
			}
			step_checks[0] = true;
		}
		if (step > 25 && !step_checks[1])
		{
			anim.Play("Attack", -1, 0);
			attack_obj_instance = Instantiate(attack_obj_prefab[0]);
			attack_obj_instance.transform.position = transform.position;
			attack_obj_instance.transform.SetParent(transform, true);
			// A yaw of 90 times facingDirection.x turns the hit object toward the side the boss
			// faces. Parenting with world position kept makes it follow the boss.
			attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
			attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
			// attack_obj_instance is overwritten here, so only this second object is tracked for
			// removal on hurt or death.
			attack_obj_instance = Instantiate(attack_obj_prefab[1]);
			attack_obj_instance.transform.position = transform.position;
			attack_obj_instance.transform.SetParent(transform, true);
			attack_obj_instance.transform.rotation = Quaternion.Euler(0, 90 * facingDirection.x, 0);
			attack_obj_instance.GetComponent<EnemyDamage>().enemy = GetComponent<CommonEnemy>();
			step_checks[1] = true;
		}
		if (step > 125)
		{
			// A random start between -30 and 0 varies the next idle, giving 125 to 155 step units
			// before the next attack.
			float new_step = Random.Range(-30f, 0f);
			step = new_step;
			pattern = 1;
			ResetChecks();
		}
	}

	void Pattern03()
    {
		if (!anim.GetCurrentAnimatorStateInfo(0).IsName("DeathAmelia"))
		{
			anim.Play("DeathAmelia", -1, 0);
		}
		// At dead_step 360 the post cutscene object appears. At 720 quadrant locking is released
		// before the boss object is destroyed.
		if (dead_step > 360)
		{
			PostCutscene.transform.gameObject.SetActive(true);
		}
		if (dead_step > 720) // 12 seconds
        {
			MainScr.CamMotherObj.GetComponent<CameraScript2D>().lockToQuadrants = false;
			Destroy(gameObject);
        }
	}

	protected override void EnemyDeath()
	{
		// The !dead guard makes this run once, since dead is set only at the very end.
		if (hp <= 0 && !dead)
		{
			hp = 0;
			invincible = true;
			if (WarningFxInstance != null)
			{
				Destroy(WarningFxInstance.gameObject);
			}
			if (attack_obj_instance != null)
			{
				Destroy(attack_obj_instance.gameObject);
			}
			SetHurtFace();
			anim.Play("DeathAmelia", -1, 0);
			soundInstance = Instantiate(soundPrefab);
			soundInstance.transform.position = transform.position;
			MainScr.audioHandler.PlayOneShot(soundInstance.GetComponent<AudioSource>(), death_sfx, AudioHandler.AudioType.SFX, false, true, 0);
			MainScr.MusicControllerObj.GetComponent<MusicController>().currentBGM = -1;
			MainScr.MusicControllerObj.GetComponent<MusicController>().StopSong(false);
			BossHPBarScr.BossEnemyComponent = null;
			BossHPBarScr.active = false;
			// Both the boss's and the player's velocities are cleared so neither keeps moving into
			// the death sequence.
			velocity = Vector3.zero;
			extraVelocity = Vector3.zero;
			p3d.ClearVelocities(true);
			ResetChecks();
			pattern = 3;
			if (HealthBarInstance != null)
            {
				Destroy(HealthBarInstance.gameObject);
			}
			MainScr.sys_cutscene = 1;
			// Any dialogue still running, such as the opening lines, is ended before the death
			// lines are queued.
			if (main.GetComponent<DialogueManager>().IsActive)
			{
				main.GetComponent<DialogueManager>().EndDialogue(true, true);
			}
			var DialogueManager = main.GetComponent<DialogueManager>();
			DialogueManager.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));
			DialogueManager.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			DialogueManager.push(new DialogueTextWait(MainScr.GetString("forest_dia35"), transform.gameObject, new Vector2(0, 2), 90f));
			DialogueManager.push(new DialogueWait(30));
			DialogueManager.push(new DialogueAnimMouth(MainScr.NPCMinoriaObj));
			DialogueManager.push(new DialogueTextWait(MainScr.GetString("forest_dia36"), transform.gameObject, new Vector2(1.5f * facingDirection.x, 1), 90f));
			DialogueManager.init();

			dead = true;
		}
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
			// A hurt interrupts the running pattern and returns to idle, while the !dead test
			// keeps the death pattern in place. step is left as it is, so if it is already past
			// 125 the next Pattern01 call goes straight back to attacking.
			if (hurt == true && !dead)
			{
				step2 = 0;
				ResetChecks();
				pattern = 1;
				if (WarningFxInstance != null)
				{
					Destroy(WarningFxInstance.gameObject);
				}
				if (attack_obj_instance != null)
				{
					Destroy(attack_obj_instance.gameObject);
				}
			}
			// Patterns
			if (pattern == 0)
			{
				Pattern00();
			}
			else if (pattern == 1)
			{
				Pattern01();
			}
			else if (pattern == 2)
			{
				Pattern02();
			}
			else if (pattern == 3)
			{
				Pattern03();
			}

		}
	}
}
