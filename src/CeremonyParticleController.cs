/*
 * When GameData.current.MomoEvent[102] equals 1 at Start, this stops and clears this object's
 * particles, activates and plays CeremonyParticle instead, then disables itself.
 */
using UnityEngine;

public class CeremonyParticleController : MonoBehaviour {
	public GameObject CeremonyParticle;
	void Start () {
		if(GameData.current.MomoEvent[102] == 1){
			GetComponent<ParticleSysController>().enabled = false;
			GetComponent<ParticleSystem>().Clear();
			GetComponent<ParticleSystem>().Stop();
			CeremonyParticle.transform.gameObject.SetActive (true);
			CeremonyParticle.transform.GetComponent<ParticleSystem>().Play();
			enabled = false;
		}
	}
}
