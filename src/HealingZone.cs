/*
 * Trigger zone that heals the player by 5% of max HP, rounded up; for player_maxhp 200 that is 10.
 * After each heal it waits until step reaches 90 units, 1.5 seconds at 60 per second, before it
 * can heal again.
 */
using UnityEngine;

public class HealingZone : MonoBehaviour {
	private AudioSource source;
	private float step = 0;

	public GameObject PlayerEffectInstance;
	private ParticleSystem PlayerEffectInstancePS;
	private BoxCollider bc;
	private bool canHeal =  true;
	void Awake() {
		bc = GetComponent<BoxCollider> ();
		source = GetComponent<AudioSource> ();
		PlayerEffectInstancePS = PlayerEffectInstance.transform.gameObject.GetComponent<ParticleSystem> ();
		// Unparented so the effect can be placed at the player without following the zone's
		// transform.
		PlayerEffectInstance.transform.parent = null;
	}

	void FixedUpdate() {
		if (!MainScr.isGlobalPaused()) {
			if (canHeal == false) {
				step += 60f * Time.deltaTime;
			}

			if (step >= 90) {
				canHeal = true;
			}
		}
	}

	void OnTriggerStay (Collider other) {
		if (other.GetComponent<PlayerScr> () && (canHeal == true)) {
			source.Play ();
			PlayerEffectInstance.transform.position = MainScr.PlayerObj.transform.position;
			PlayerEffectInstancePS.Play ();

			float data = Mathf.Ceil (Platformer3D.player_maxhp * 5 / 100);
			Platformer3D.Heal (data);
			Vector3 offset = new Vector3 (0, 1.5f, 0);
			MainScr.GameHUDObj.GetComponent<HUDMain> ().CreateTextFX (data.ToString (), MainScr.PlayerObj.gameObject, MainScr.PlayerObj.transform.position + offset, MomoColor.PlayerHeal);
			step = 0;
			canHeal = false;
		}
	}
}
