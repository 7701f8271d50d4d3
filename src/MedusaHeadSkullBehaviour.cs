/*
 * Moves a floating enemy. Each physics step it slides 0.025 units along facing and bobs on a sine
 * of amplitude 1.5 around its start height, and it destroys itself after 3600 ticks. At start,
 * HeadObj is turned according to facing, and every step it is jittered by up to 0.02 units.
 * Stationary ones skip the rotation, the drift and the lifetime, and only jitter.
 */
using System;
using UnityEngine;

public class MedusaHeadSkullBehaviour : CommonEnemy
{
	protected override void Awake()
	{
		base.Awake();
		this.anim = base.GetComponent<Animator>();
		this.init_forward = base.transform.forward;
		this.anim.Play("Idle", -1, 0f);
	}

	private void Start()
	{
		// initPos fixes the centre of the bob and the z the enemy stays on.
		this.initPos = base.transform.position;
		this.HeadInitPos = this.HeadObj.transform.position;
		if (this.Stationary)
		{
			return;
		}
		Vector3 euler = new Vector3(-90f, this.HeadObj.transform.localRotation.y, 45f);
		// facing 1 sets yaw 90 and any other value sets 180, with -90 and 45 fixed on the other
		// axes.
		if (this.facing == 1)
		{
			euler.y = 90f;
		}
		else
		{
			euler.y = 180f;
		}
		this.HeadObj.transform.localRotation = Quaternion.Euler(euler);
	}

	private void AnimationEnd()
	{
	}

	protected override void SetHurtAnimation()
	{
	}

	private void SetStandardFace()
	{
		this.hurt = false;
	}

	private void SetHurtFace()
	{
		this.ResetChecks();
	}

	private void SetAttackFace()
	{
	}

	private void ResetChecks()
	{
		this.step_check1 = false;
		this.step_check2 = false;
		this.step_check3 = false;
		this.step_check4 = false;
		this.step_check5 = false;
		this.step_check6 = false;
	}

	protected override void Update()
	{
		base.Update();
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		if (MainScr.isGlobalPaused())
		{
			return;
		}
		// A hit only clears the counters; movement carries on.
		if (this.hurt)
		{
			this.ResetChecks();
			this.step2 = 0f;
			this.step2up = false;
		}
		if (!this.Stationary)
		{
			this.step3 += 60f * Time.deltaTime;
			if (this.step3 > 3600f)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
			// The sine period is 2π × 30, about 188 ticks or 3.1 s at 60 Hz. Because of the minus
			// sign, the enemy first dips below initPos.y.
			base.transform.position = new Vector3(base.transform.position.x + 0.025f * this.facing, this.initPos.y - 1.5f * Mathf.Sin(this.step3 / 30f), this.initPos.z);
		}
		float num = 0.02f;
		// The offset is set fresh each step rather than added, so the head never strays more than
		// 0.02 from its local origin.
		this.HeadObj.transform.localPosition = new Vector3(UnityEngine.Random.Range(-num, num), UnityEngine.Random.Range(-num, num), 0f);
	}

	[Header("--MedusaHeadSkullBehaviour--")]
	public bool Stationary;

	public GameObject HeadObj;

	private Vector3 HeadInitPos;

	public float step2;

	public float step3;

	public float attackStep;

	public AudioClip[] sfx;

	private Animator anim;

	private Vector3 init_forward;

	private bool step_check1;

	private bool step_check2;

	private bool step_check3;

	private bool step_check4;

	private bool step_check5;

	private bool step_check6;

	private Vector3 initPos;

	/// <summary>
	/// 1 moves toward +x and -1 toward -x. MedusaHeadController sets it right after Instantiate,
	/// before Start reads it.
	/// </summary>
	public int facing = 1;
}
