/*
 * Moves a projectile on an arc. Each step, power pushes it along facing and upward against gravity
 * while power itself decays toward zero. The first trigger contact with anything other than the
 * listed component types stops it in place.
 */
using UnityEngine;

public class LustVomitAttack : MonoBehaviour
{
	private void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<CommonEnemy>() || other.GetComponent<triggerCameraQuadrantLock>() || other.GetComponent<PlayerScr>() || other.GetComponent<LustIntro>() || other.GetComponent<PlayerDamage>())
		{
			return;
		}
		this.active = false;
	}

	private void FixedUpdate()
	{
		if (MainScr.isGlobalPaused())
		{
			return;
		}
		if (!this.active)
		{
			return;
		}
		this.moveDirection.x = this.moveDirection.x + this.power.x * this.facing * Time.deltaTime * 60f;
		// moveDirection accumulates rather than resets, so once power.y has decayed below gravity
		// the upward speed shrinks and then turns downward.
		this.moveDirection.y = this.moveDirection.y + (this.power.y - this.gravity) * Time.deltaTime * 60f;
		base.transform.position += this.moveDirection;
		this.power = Vector3.Lerp(this.power, Vector3.zero, 12f * Time.deltaTime);
	}

	public float gravity;

	public Vector3 power;

	public float powerReducer;

	private Vector3 moveDirection;

	public float facing = 1f;

	private bool active = true;
}
