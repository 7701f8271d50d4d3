/*
 * While a PlayerScr collider stays in the trigger, every listed enemy whose CommonEnemy is not
 * peaceful is set to alert.
 */
using UnityEngine;

public class TriggerAlertBox : MonoBehaviour {

	public GameObject[] enemiesToAlert;
	
	void OnTriggerStay (Collider other) {
		PlayerScr player = other.GetComponent<PlayerScr> ();
		if (player != null) {
			for (int i = 0; i < enemiesToAlert.Length; i++) {
				if (enemiesToAlert [i].gameObject != null) {
					if (enemiesToAlert [i].transform.GetComponent<CommonEnemy> ().peaceful == false) {
						enemiesToAlert [i].transform.GetComponent<CommonEnemy> ().alert = true;
					}
				}
			}
			// Destroying the box makes the alert happen once.
			Destroy (gameObject);
		}
	}
}
