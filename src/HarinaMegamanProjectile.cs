/*
 * Projectile that a spawner aims by setting initPos, finalDir and speed right after Instantiate.
 * Awake caches components so those fields can be set at once. Each unpaused tick it shows itself,
 * spins, and moves toward finalDir by speed per 1/60 second, stopping there without overshoot.
 */
using UnityEngine;
 
public class HarinaMegamanProjectile : MonoBehaviour {
	public float speed;
	private float step = 0;
	private bool check = false;
	public GameObject FX;

	private SpriteRenderer sr;
	private BoxCollider bc;
	private EnemyDamage ed;

	Vector3 moveDirection;
	Vector3 rot;

	public Vector3 initPos;
	public Vector3 finalDir;

	void Awake () {
		sr = this.transform.GetChild (0).GetComponent<SpriteRenderer> ();
		bc = this.GetComponent<BoxCollider> ();
		ed = this.GetComponent<EnemyDamage> ();

		rot = new Vector3 (1, 1, Random.Range (-15f, 15f));
		sr.transform.localRotation = Quaternion.Euler (rot);
	}

	void FixedUpdate () {
		if (!MainScr.isGlobalPaused()) {
			if (!check) {
				sr.enabled = true;
				bc.enabled = true;
				ed.enabled = true;
				FX.transform.gameObject.SetActive (true);
				check = true;
			}

			rot = new Vector3 (1, 1, rot.z -= 60f * Time.deltaTime);
			sr.transform.localRotation = Quaternion.Euler (rot);

			this.transform.position = Vector3.MoveTowards (this.transform.position, this.finalDir, this.speed * 60f * Time.deltaTime);
		}
	}
}
