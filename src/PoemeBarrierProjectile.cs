/*
 * Moves a spinning enemy barrier projectile toward the point finalDir. Awake caches the child
 * sprite, collider and EnemyDamage and gives the sprite a random tilt of up to 15 degrees. On the
 * first unpaused tick, the sprite, collider, damage and optional FX are switched on, so none of
 * them act while the game is paused at spawn. After that, the sprite spins at 60 degrees per
 * second while the projectile moves at speed units per 60th of a second. It stops on reaching
 * finalDir.
 */
using System;
using UnityEngine;

public class PoemeBarrierProjectile : MonoBehaviour
{
	private void Awake()
	{
		this.sr = base.transform.GetChild(0).GetComponent<SpriteRenderer>();
		this.bc = base.GetComponent<BoxCollider>();
		this.ed = base.GetComponent<EnemyDamage>();
		this.rot = new Vector3(1f, 1f, UnityEngine.Random.Range(-15f, 15f));
		this.sr.transform.localRotation = Quaternion.Euler(this.rot);
	}

	private void FixedUpdate()
	{
		if (!MainScr.isGlobalPaused())
		{
			if (!this.check)
			{
				this.sr.enabled = true;
				this.bc.enabled = true;
				this.ed.enabled = true;
				if (this.FX != null)
				{
					this.FX.transform.gameObject.SetActive(true);
				}
				this.check = true;
			}
			this.rot = new Vector3(1f, 1f, this.rot.z - 60f * Time.deltaTime);
			this.sr.transform.localRotation = Quaternion.Euler(this.rot);
			// finalDir is treated as a target position, not a direction. MoveTowards halts the
			// projectile exactly on it.
			base.transform.position = Vector3.MoveTowards(base.transform.position, this.finalDir, this.speed * 60f * Time.deltaTime);
		}
	}

	public float speed;

	private float step;

	private bool check;

	public GameObject FX;

	private SpriteRenderer sr;

	private BoxCollider bc;

	private EnemyDamage ed;

	private Vector3 moveDirection;

	private Vector3 rot;

	public Vector3 initPos;

	public Vector3 finalDir;
}
