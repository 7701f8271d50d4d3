/*
 * Holds two particle object references and caches the player's Platformer3D at Start.
 */
using UnityEngine;

public class PlayerWeaponParticle : MonoBehaviour {
	public GameObject MeleeParticlesInstance;
	public GameObject BuffParticleInstance;
	
	private Platformer3D p3d;
	void Start(){
		p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
	}
}
