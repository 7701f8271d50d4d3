/*
 * Moves a player projectile from initPos to finalPos after a delay and shows its hit effect. The
 * counters run in 60ths of a second and only while the game is not paused. The first contact with
 * any collider outside a long list of ignored component types marks the projectile as having hit
 * something. By default, that contact also stops it and starts the destroy countdown. The
 * countdown also starts when the projectile reaches finalPos. Two ticks into the countdown,
 * DestroySelf hides the visuals and activates the hit effects once. The GameObject itself is not
 * destroyed here.
 */
using UnityEngine;

public class PlayerBullet : MonoBehaviour
{
	private void Awake()
	{
		// Cached early because DestroySelf disables this collider.
		this.bc = base.GetComponent<BoxCollider>();
	}

	private void Start()
	{
		base.transform.position = this.initPos;
	}

	/// <summary>
	/// Hides the sprite and clears the trail particles. It then turns on the hit effect objects and
	/// disables the collider so no further triggers occur. Null array entries are skipped.
	/// </summary>
	private void DestroySelf()
	{
		if (this.Spr != null)
		{
			this.Spr.enabled = false;
		}
		for (int i = 0; i < this.VisFx.Length; i++)
		{
			if (this.VisFx[i] != null)
			{
				this.VisFx[i].Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
			}
		}
		for (int j = 0; j < this.HitFx.Length; j++)
		{
			if (this.HitFx[j] != null)
			{
				this.HitFx[j].transform.gameObject.SetActive(true);
			}
		}
		this.bc.enabled = false;
	}

	private void OnTriggerStay(Collider other)
	{
		// Contact with triggers, NPCs, platforms and similar scenery is ignored. HitSomething
		// latches, so only the first qualifying contact counts.
		if (!other.GetComponent<AntiDamageCollision>() && !other.GetComponent<WindowsThatBreak>() && !other.GetComponent<GhostPlatform>() && !other.GetComponent<EnemyDamage>() && !other.GetComponent<TriggerStatusEffect>() && !other.GetComponent<PinNPC>() && !other.GetComponent<GrassInteraction>() && !other.GetComponent<SavePoint>() && !other.GetComponent<ItemSparkle>() && !other.GetComponent<JellyCollider>() && !other.GetComponent<Ladder>() && !other.GetComponent<SecretPlatform>() && !other.GetComponent<TriggerFranChat>() && !other.GetComponent<ArenaTrigger>() && !other.GetComponent<TriggerAlertBox>() && !other.GetComponent<triggerCameraQuadrantLock>() && !other.GetComponent<triggerCameraZoomOut>() && !other.GetComponent<TriggerStatusEffect>() && !other.GetComponent<TriggerScreenshake>() && !other.GetComponent<BaseNPC>() && !other.GetComponent<LibraryWarpNPC>() && !other.GetComponent<LibraryWarpPostGameNPC>() && !other.GetComponent<Lever>() && !other.GetComponent<BaseCutscene>() && !other.GetComponent<SaoraBossTrigger>() && !other.GetComponent<LustIntro>() && !this.HitSomething)
		{
			// With ZeroSpeedOnTouch off, the projectile records the hit but keeps flying to
			// finalPos.
			if (this.ZeroSpeedOnTouch)
			{
				this.Destroy = true;
				this.moveSpd = 0f;
			}
			this.HitSomething = true;
		}
	}

	private void FixedUpdate()
	{
		if (!MainScr.isGlobalPaused())
		{
			this.step += 60f * Time.deltaTime;
			if (this.step > this.delay)
			{
				// Movement starts once step passes delay. MoveTowards never overshoots, so the
				// position lands exactly on finalPos.
				base.transform.position = Vector3.MoveTowards(base.transform.position, this.finalPos, this.moveSpd * 60f * Time.deltaTime);
			}
			if (base.transform.position == this.finalPos)
			{
				this.Destroy = true;
			}
			if (this.Destroy)
			{
				this.DestroyStep += 60f * Time.deltaTime;
			}
			// The countdown must exceed 2, so DestroySelf runs about three ticks after Destroy is
			// set. DestroyCheck keeps it from repeating.
			if (this.DestroyStep > 2f && !this.DestroyCheck)
			{
				this.DestroySelf();
				this.DestroyCheck = true;
			}
		}
	}

	public float delay;

	public float moveSpd;

	public Vector3 initPos;

	public Vector3 finalPos;

	private bool Destroy;

	private float DestroyStep;

	private bool DestroyCheck;

	public ParticleSystem[] VisFx;

	public SpriteRenderer Spr;

	public GameObject[] HitFx;

	public bool ZeroSpeedOnTouch = true;

	public bool HitSomething;

	private BoxCollider bc;

	private float step;
}
