/*
 * Acts as a one-shot spawn marker: on Start it shakes the screen, places a copy of the attack
 * prefab at its own position, links that copy's EnemyDamage to the current boss, and then destroys
 * itself.
 */
using UnityEngine;

public class LisGroundSpikeRef : MonoBehaviour {

	public GameObject attack_obj_prefab;
	private GameObject attack_obj_instance;

	// Use this for initialization
	void Start () {
		CameraScript.shakeScreen (30, 10);
		attack_obj_instance = Instantiate (attack_obj_prefab);
		attack_obj_instance.transform.position = transform.position;
		attack_obj_instance.GetComponent<EnemyDamage> ().enemy = BossHPBarScr.BossEnemyComponent;
		Destroy (gameObject);
	}
}
