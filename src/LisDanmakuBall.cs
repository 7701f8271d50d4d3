/*
 * Moves a bullet along a widening spiral until it times out or the shared static flag makes every
 * instance break on its next unpaused tick.
 */
using UnityEngine;

public class LisDanmakuBall : MonoBehaviour {

	public static bool forcedBreak = false;

	float angle = 0;
	float radius = 0;
	float step = 0;

	void FixedUpdate(){
		if (!MainScr.isGlobalPaused ()) {
			step += 60 * Time.deltaTime;
			angle += 240 * Time.deltaTime;
			radius += 0.12f * Time.deltaTime;

			// step gains 60 per second, so 400 is about 6.7 seconds of unpaused time. Destroy
			// takes effect after this update, so the move below still runs once more.
			if (step > 400 || forcedBreak) {
				Destroy (gameObject);
			}

			// Each tick moves the bullet by radius along (cos, -sin) of angle in degrees. Angle
			// grows 240 degrees per second and radius 0.12 per second, so the loops widen over
			// time.
			transform.position = new Vector3 (transform.position.x + Mathf.Cos (angle * Mathf.PI / 180) * radius, transform.position.y - Mathf.Sin (angle * Mathf.PI / 180) * radius, transform.position.z);
		}
	}
}
