/*
 * Fires a player arrow that moves forward each physics tick, stops when it touches an enemy, and
 * removes itself after about ten seconds of unpaused time. Start detaches the muzzle effect and
 * plays the launch sound. On the first tick after launch, the arrow may lock onto the nearest
 * visible enemy in front of the player and aim at it with a random arc. From then on it travels
 * along its own forward axis. Touching an enemy, or a phaser arrow ray-hitting any other object,
 * calls FadeArrow, which disables the collider and clears the child particles.
 */
using System;
using UnityEngine;

public class PlayerArrow : MonoBehaviour
{
	/// <summary>
	/// The muzzle is unparented so it stays at the launch point instead of following the arrow. It
	/// is then turned 90 degrees about the world Y axis, multiplied by the player's facing X, so a
	/// facing of -1 turns it the other way.
	/// </summary>
	private void Start()
	{
		if (this.detachMuzzle != null)
		{
			this.detachMuzzle.transform.parent = null;
			this.detachMuzzle.transform.position = base.transform.position;
			this.detachMuzzle.transform.Rotate(0f, 90f * MainScr.PlayerObj.GetComponent<Platformer3D>().facingDirection.x, 0f, Space.World);
		}
		AudioSource component = base.GetComponent<AudioSource>();
		if (component)
		{
			MainScr.audioHandler.PlayOneShot(component, component.clip, AudioHandler.AudioType.SFX, false, true, 0f);
		}
		if (this.ExtraChargeFx)
		{
			// Only the flag is checked here, so ExtraChargeInstance must be assigned whenever
			// ExtraChargeFx is set.
			this.ExtraChargeInstance.gameObject.SetActive(true);
		}
	}

	private void FixedUpdate()
	{
		if (!MainScr.isGlobalPaused())
		{
			this.ArrowUpdate();
		}
	}

	/// <summary>
	/// A phaser arrow stops on a hit against a non-enemy object. A regular arrow stops only on an
	/// enemy hit.
	/// </summary>
	private void ArrowHit()
	{
		if (!this.phaser)
		{
			if (this.hit_target.GetComponent<CommonEnemy>())
			{
				this.speed = 0f;
				this.FadeArrow();
			}
		}
		else if (this.phaser && this.hit_target != null && !this.hit_target.GetComponent<CommonEnemy>())
		{
			this.speed = 0f;
			this.FadeArrow();
		}
	}

	/// <summary>
	/// Stops the arrow on any enemy it overlaps. FadeArrow disables the collider, so this stops
	/// firing afterwards.
	/// </summary>
	private void OnTriggerStay(Collider other)
	{
		if (other.GetComponent<CommonEnemy>())
		{
			this.speed = 0f;
			this.FadeArrow();
		}
	}

	private void ArrowUpdate()
	{
		if (this.phaser)
		{
			// Counts down in 60ths of a second. The default of 30 stops a phaser arrow after half
			// a second, but it stays visible and collidable.
			this.phaserTimer -= 1f * Time.deltaTime * 60f;
			if (this.phaserTimer <= 0f)
			{
				this.speed = 0f;
			}
		}
		// step counts in 60ths of a second, so 600 is ten seconds. Destroy takes effect at the end
		// of the frame, so the rest of this tick still runs.
		this.step += 1f * Time.deltaTime * 60f;
		if (this.step > 600f)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		if (this.step > 1f)
		{
			// check makes the target search run once, on the first tick where step passes 1.
			if (!this.check)
			{
				if (MainScr.PlayerObj != null && this.autoCorrect)
				{
					// Only the player's facing X is used, so the cone below points straight left
					// or right.
					Vector3 a = new Vector3(MainScr.PlayerObj.GetComponent<Platformer3D>().facingDirection.x, 0f, 0f);
					base.transform.forward = new Vector3(a.x, base.transform.forward.y, base.transform.forward.z);
					CommonEnemy[] array = UnityEngine.Object.FindObjectsOfType<CommonEnemy>();
					float num = 0f;
					float angle = 0f;
					float closestDistance = 0f;
					GameObject gameObject = null;
					foreach (CommonEnemy commonEnemy in array)
					{
						num = Vector3.Distance(base.transform.position, commonEnemy.transform.position);
						// The angle is measured from the player to the enemy, while the distance
						// is measured from the arrow. An enemy counts only if it is within 25
						// units and within 45 degrees of the facing direction.
						angle = Vector3.Angle(commonEnemy.transform.position - MainScr.PlayerObj.transform.position, a);
						if (num < this.homingDistance && angle < this.homingAngle)
						{
							RaycastHit raycastHit;
							// A hit on the Default layer between the arrow and the enemy's
							// collider centre means something blocks the line, so that enemy is
							// skipped.
							if (!Physics.Raycast(base.transform.position, commonEnemy.GetComponent<Collider>().bounds.center - base.transform.position, out raycastHit, num, LayerMask.GetMask(new string[]
							{
								"Default"
							})))
							{
								// Keeps the closest unblocked candidate: the first one is taken
								// outright, and later ones replace it only when nearer.
								if (gameObject == null)
								{
									gameObject = commonEnemy.gameObject;
									closestDistance = Vector3.Distance(base.transform.position, gameObject.transform.position);
								}
								else
								{
									num = Vector3.Distance(base.transform.position, commonEnemy.transform.position);
									if (num < closestDistance)
									{
										gameObject = commonEnemy.gameObject;
										closestDistance = Vector3.Distance(base.transform.position, gameObject.transform.position);
									}
								}
							}
						}
					}
					if (gameObject != null)
					{
						this.homingTarget = gameObject;
						this.homing = true;
						// The aim point is the collider centre when one exists, and Z is forced to
						// -100 in both cases. Flying toward this point moves the arrow into the Z
						// = -100 plane.
						this.homingPos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -100f);
						if (gameObject.GetComponent<Collider>())
						{
							this.homingPos = gameObject.GetComponent<Collider>().bounds.center;
						}
						this.homingPos = new Vector3(this.homingPos.x, this.homingPos.y, -100f);
						base.transform.forward = Vector3.Normalize(this.homingPos - base.transform.position);
						// The spread scales with distance and is capped by the current value. A
						// target 10 units away gives clamp(14, 0, 75) = 14. This overwrites the
						// field, but the search runs only once.
						this.arcRandomness = Mathf.Clamp(Vector3.Distance(base.transform.position, this.homingPos) * 1.4f, 0f, this.arcRandomness);
						// With a spread of 14, pitch is drawn from [-14, 0] and yaw from [-14, 14]
						// degrees.
						base.transform.rotation *= Quaternion.Euler(UnityEngine.Random.Range(-this.arcRandomness, 0f), UnityEngine.Random.Range(-this.arcRandomness, this.arcRandomness), 0f);
					}
				}
				this.check = true;
			}
			RaycastHit forwardHit;
			// The ray length equals speed, which is one tick of travel at 60 Hz, so the ray looks
			// exactly one step ahead.
			if (Physics.Raycast(base.transform.position, base.transform.forward, out forwardHit, this.speed, 1025))
			{
				this.hit_target_pos = forwardHit.transform.position;
				this.hit_target = forwardHit.transform.gameObject;
				// Enemies are left to the trigger, so the arrow reaches them and deals its damage.
				if (!this.hit_target.GetComponent<CommonEnemy>())
				{
					this.ArrowHit();
				}
			}
			if (this.homing)
			{
				// A homing arrow moves in X and Y along its forward vector and stays pinned at Z =
				// -100. The return skips the horizontal-only move below.
				base.transform.position = new Vector3(base.transform.position.x + this.speed * base.transform.forward.x * 60f * Time.deltaTime, base.transform.position.y + this.speed * base.transform.forward.y * 60f * Time.deltaTime, -100f);
				return;
			}
			if (!this.homing)
			{
				// A non-homing arrow moves only along X. A speed of 0 freezes it in place until
				// the 600 limit removes it.
				base.transform.position = new Vector3(base.transform.position.x + this.speed * base.transform.forward.x * 60f * Time.deltaTime, base.transform.position.y, base.transform.position.z);
			}
		}
	}

	/// <summary>
	/// faded makes this run once. The GameObject itself is left for the step limit to destroy.
	/// </summary>
	private void FadeArrow()
	{
		if (!this.faded)
		{
			base.GetComponent<BoxCollider>().enabled = false;
			for (int i = 0; i < base.transform.childCount; i++)
			{
				if (base.transform.GetChild(i).gameObject.GetComponent<ParticleSystem>())
				{
					base.transform.GetChild(i).GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
				}
			}
			this.faded = true;
		}
	}

	public Vector3 init_pos;

	public bool autoCorrect = true;

	public GameObject target;

	public float speed = 2f;

	private float alpha = 1f;

	public bool phaser;

	/// <summary>
	/// Phaser lifetime, counted in 60ths of a second.
	/// </summary>
	public float phaserTimer = 30f;

	public bool ExtraChargeFx;

	public ParticleSystem detachMuzzle;

	public GameObject ExtraChargeInstance;

	public GameObject TrailPrefab;

	private GameObject TrailInstance;

	public float step;

	private bool check;

	private Vector3 hit_target_pos;

	private GameObject hit_target;

	private bool faded;

	private float step2;

	private bool check2;

	private bool homing;

	/// <summary>
	/// Search radius and cone half-angle, in units and degrees, for picking a homing target.
	/// </summary>
	private float homingDistance = 25f;

	private float homingAngle = 45f;

	/// <summary>
	/// Upper bound in degrees on the random aim offset. It is reduced per target at lock-on.
	/// </summary>
	private float arcRandomness = 75f;

	private float turningForce = 4f;

	private GameObject homingTarget;

	private Vector3 homingPos;
}
