/*
 * Throws this bomb enemy in an arc toward the player's position at Start, then moves it by
 * velocity each tick under a gravity of 0.0025.
 */
using UnityEngine;

public class JellyfishBomb : CommonEnemy {

	Vector3 directionTowardsTarget;
	bool destroy;

	protected override void Awake() {
		base.Awake();
	}

	void Start() {
		gravity = 0.0025f;
		calculateThrowSpeed(transform.position, MainScr.PlayerObj.transform.position, 1);
	}

	void calculateThrowSpeed (Vector3 origin, Vector3 target, float velocityY) {
		Vector3 direction = target - origin;
		Vector3 directionNormalized = direction;
		directionNormalized.y = 0;
		transform.forward = directionNormalized.normalized;

		float horSpeed = 0f;
		//y
		Vector3 ts_org = origin;
		Vector3 ts_target = target;
		float ts_dy = ts_target.y - ts_org.y; 
		//xz
		Vector3 ts_d_xz = ts_target - ts_org;
		ts_d_xz.y = 0f;
		float ts_dxz = ts_d_xz.magnitude;
		//comb
		float ts_vy = velocityY, ts_vx = 0f;
		// With velocityY 1, gravity 0.0025 and a target at the same height, ts_a and ts_b are both
		// 1, so horSpeed is 0.0025·dxz/2, or dxz/800, over the 800 ticks the arc takes; Abs keeps
		// the root defined when the target is too high to reach.
		float ts_a = ts_vy * ts_vy - 2 * gravity * ts_dy;
		float ts_b = Mathf.Sqrt(Mathf.Abs(ts_a));
		
		// Horizontal speed such that the arc covers the ground distance, using the time at which
		// the falling bomb reaches the target height.
		horSpeed = (gravity * ts_dxz) / (ts_b + ts_vy);
		
		velocity = directionNormalized.normalized;
		velocity *= horSpeed;
		velocity.y = velocityY;
	}

	protected override void FixedUpdate() {
		base.FixedUpdate();

		if (destroy) {
			Destroy(this.gameObject);
		}

		if (!MainScr.isGlobalPaused()) {

			// Gravity is scaled by time while the position moves by the whole velocity each fixed
			// tick, matching the per-tick units of calculateThrowSpeed.
			velocity.y -= gravity * Time.deltaTime * 60;

			transform.position += velocity;

		}
	}
}
