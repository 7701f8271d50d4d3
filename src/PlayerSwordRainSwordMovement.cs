/*
 * Drives one sword in a sword rain. After 45 ticks at 60 per second, it falls 2 units per physics
 * tick with X and Z held at initPos. After it has touched an enemy for 15 ticks, it destroys child
 * 0 and detaches and plays child 1's particles, which therefore outlive the sword. It needs at
 * least two children.
 */
using System;
using UnityEngine;

public class PlayerSwordRainSwordMovement : MonoBehaviour
{
	private void FixedUpdate()
	{
		if (!MainScr.isGlobalPaused())
		{
			this.step += 60f * Time.deltaTime;
			if (this.step > 45f && !this.broken)
			{
				base.transform.position = new Vector3(this.initPos.x, base.transform.position.y - 2f, this.initPos.z);
			}
			if (this.touchedEnemy)
			{
				this.step2 += 60f * Time.deltaTime;
			}
			if (this.step2 > 15f && !this.broken)
			{
				UnityEngine.Object.Destroy(base.transform.GetChild(0).gameObject);
				base.transform.GetChild(1).GetComponent<ParticleSystem>().Play();
				base.transform.GetChild(1).transform.parent = null;
				// broken stops both the fall and the break step, so the child indices are used
				// only once.
				this.broken = true;
			}
		}
	}

	/// <summary>
	/// touchedEnemy latches, so the break timer keeps running even after the enemy leaves.
	/// </summary>
	private void OnTriggerStay(Collider other)
	{
		if (other.GetComponent<CommonEnemy>())
		{
			this.touchedEnemy = true;
		}
	}

	public Vector3 initPos;

	private float step;

	private float step2;

	private bool broken;

	private bool touchedEnemy;
}
