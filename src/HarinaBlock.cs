/*
 * Falling block that stays hidden for a random delay, then appears once, spins and falls with
 * growing speed. Start randomizes the delay (0 to 60 units), the scale (0.8 to 1.1) and the sprite
 * tilt.
 */
using UnityEngine;
 
public class HarinaBlock : MonoBehaviour {
	public float delay;
	private float step = 0;
	private bool check = false;
	public GameObject FX;

	private SpriteRenderer sr;
	private BoxCollider bc;
	private EnemyDamage ed;

	Vector3 moveDirection;
	Vector3 rot;

	void Start () {
		sr = this.transform.GetChild (0).GetComponent<SpriteRenderer> ();
		bc = this.GetComponent<BoxCollider> ();
		ed = this.GetComponent<EnemyDamage> ();

		delay = Random.Range(0f, 60f);
		float scale = 1f + Random.Range (-0.2f, 0.1f) ;
		transform.localScale = new Vector3 (scale, scale, scale);
		rot = new Vector3 (1, 1, Random.Range (-15f, 15f));
		sr.transform.localRotation = Quaternion.Euler (rot);
	}

	void FixedUpdate () {
		if (!MainScr.isGlobalPaused()) {
			step += 60f * Time.deltaTime;

			// moveDirection starts at zero, so the block drops 0.0025, then 0.005, then 0.0075 per
			// 60-per-second tick.
			if (step > delay) {
				if (!check) {
					sr.enabled = true;
					bc.enabled = true;
					ed.enabled = true;
					FX.transform.gameObject.SetActive (true);
					check = true;
				}

				rot = new Vector3 (1, 1, rot.z -= 60f * Time.deltaTime);
				sr.transform.localRotation = Quaternion.Euler (rot);
				float gravityForce = 0.0025f;
				moveDirection.y -= gravityForce * Time.deltaTime * 60;
				transform.position += moveDirection;
			}
		}
	}
}
