/*
 * Moves a projectile in a straight line toward the player's position captured at spawn, one unit
 * above the player's origin. It is hidden on touching the player or when its lifetime runs out.
 * Hiding disables the renderer, collider and effect object and releases the area-effect object
 * into the scene instead of destroying the projectile.
 */
using UnityEngine;

public class SnakeProjectile : MonoBehaviour
{
	
	public GameObject AOEInstance;
	public GameObject VisualFx;
	
	public AudioClip SFX1,SFX2;
	
	public float speed;
	public float lifetime=200f;
	//========================
	
	Vector3 targetPos;
	Vector3 finalDir;
	
	float step;
	
	bool flag;
	// Start is called before the first frame update
	void Start(){
		
		GetComponent<AudioSource>().clip = SFX1;
	
		GetComponent<AudioSource>().Play();
		targetPos = new Vector3(MainScr.PlayerObj.transform.position.x, MainScr.PlayerObj.transform.position.y+1f,  MainScr.PlayerObj.transform.position.z);
		// Points from the target back to the projectile, which is why movement multiplies it by
		// -1.
		finalDir = Vector3.Normalize(transform.position-targetPos);
	}
	
	void FixedUpdate(){
		// Move to position
		if (!MainScr.isGlobalPaused()){
			transform.position += -1f * speed * finalDir * 60f * Time.deltaTime;
			
			// Destroy after a certain number of frames
			step += 60f * Time.deltaTime;
			
			// step counts frames at 60 per second; flag keeps the timeout from firing again on
			// later frames.
			if (step > lifetime && !flag){
				DestroySelf();
				flag = true;
			}
		}
	}
	
	void OnTriggerStay(Collider other){
		PlayerScr plt = other.GetComponent<PlayerScr>();
		if (plt){
		
			DestroySelf();
			
		}
	}
	
	void DestroySelf(){
		
		if (AOEInstance != null){
			AOEInstance.transform.gameObject.SetActive(true);
			AOEInstance.transform.parent = null;
		}
		VisualFx.transform.gameObject.SetActive(false);
		GetComponent<Renderer>().enabled = false;
		GetComponent<BoxCollider>().enabled = false;
	}
}
