/*
 * Times a laser attack. After delay ticks, it tweens LaserObj's x scale from laserWidth to 0 and,
 * if spawnBalls is on, spawns three balls that share this object's enemy for damage. It destroys
 * itself once lifetime falls below -1000, and OnDestroy removes the balls.
 */
using UnityEngine;

public class JellyfishLaser : MonoBehaviour {

	public float delay;
	private bool ballCheck;
	private float step;
	public float laserWidth = 1f;
	public float spd;
	public float lifetime;
	public GameObject LaserObj;

	public bool spawnBalls = true;

	public GameObject BallsPrefab;
	/// <summary>
	/// Indexes 0 to 2 are written and read whenever spawnBalls is on, so the array must have at
	/// least three slots.
	/// </summary>
	public GameObject[] BallsInstance;
	private Vector3 targetPos;

	private CommonEnemy enemy;

	void Start() {
		enemy = GetComponent<EnemyDamage>().enemy;
	}

	void OnDestroy() {
		if (spawnBalls) {
			for (int i = 0; i < 3; i++) {
				if (BallsInstance[i] != null) {
					Destroy(BallsInstance[i].transform.gameObject);
				}
			}
		}
	}

	void FixedUpdate() {
		if (!MainScr.isGlobalPaused()) {
			step += 60 * Time.deltaTime;

			if (step > delay) {

				// ballCheck makes the tween and the spawn happen only on the first tick after
				// delay.
				if (!ballCheck) {

					new Tween("elastic", laserWidth, 0, 240, -5, 1, delegate(float v, float t){
						if (LaserObj != null) {
							LaserObj.transform.localScale = new Vector3(v, 1, 1);
						}
						}, delegate() { });

					if (spawnBalls) {
						for(int i = 0; i < 3; i++) {
							BallsInstance[i] = Instantiate(BallsPrefab) as GameObject;
							BallsInstance[i].transform.position = this.transform.position;
							BallsInstance[i].GetComponent<EnemyDamage>().enemy = enemy;
						}
					}
					ballCheck = true;
				}

				lifetime -= 60 * Time.deltaTime;
				if (lifetime < -1000) {
					Destroy(this.gameObject);
				}
			}
		}
	}
}
