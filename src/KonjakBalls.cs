/*
 * Flings this object with a random starting power that decays toward zero. Each tick, power minus
 * a fixed gravity of 0.0025 is added to an accumulating move direction.
 */
using UnityEngine;

public class KonjakBalls : MonoBehaviour {

	//Power
	public float pXMin;
	public float pXMax;
	public float pYMin;
	public float pYMax;

	private Vector3 power;

	float gravity;
	Vector3 moveDirection;

	void Start() {
		power = new Vector3(Random.Range(pXMin, pXMax), Random.Range(pYMin, pYMax), 0f);
	}

	void FixedUpdate() {

		gravity = 0.0025f;

		if (!MainScr.isGlobalPaused()) {
				
			moveDirection.x += power.x * Time.deltaTime * 60; 
			moveDirection.y += (power.y - gravity) * Time.deltaTime * 60;
			moveDirection.z = 0;
			
			transform.position += moveDirection;

			// A lerp at 12 per second shrinks power quickly, leaving the constant gravity term to
			// pull the accumulated motion downward.
			power = Vector3.Lerp(power, Vector3.zero, 12f * Time.deltaTime);
		}

	}

}
