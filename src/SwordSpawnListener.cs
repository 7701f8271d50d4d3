using UnityEngine;

public class SwordSpawnListener : MonoBehaviour
{
	
	UnityEngine.Events.UnityAction eventListener;
	ParticleSystem ps;
	// Start is called before the first frame update
	void Awake(){
		// Wait for the attack to start
		eventListener = new UnityEngine.Events.UnityAction(UpdateRendering);
		// Played when the "SwordSpawn" event fires.
		EventManager.StartListening("SwordSpawn", eventListener);
		
		// Get particle system
		ps = GetComponent<ParticleSystem>();
	}

	void FixedUpdate(){
	}
	
	public void UpdateRendering(){
		if (ps != null){
			
			PlayerScr ply = MainScr.PlayerObj.GetComponent<PlayerScr>();
			
			// Adds raw quaternion components to Euler angles.
			Vector3 targetRot = new Vector3(ply.WeaponInstance[0].transform.rotation.x, 
				ply.WeaponInstance[0].transform.rotation.y+90f, 
				ply.WeaponInstance[0].transform.rotation.z);
			
			transform.rotation = Quaternion.Euler(targetRot);
			// Starts the particles at the first weapon instance.
			transform.position = ply.WeaponInstance[0].transform.position;
			
			print("play");
			ps.Play();
		}
	}
}
