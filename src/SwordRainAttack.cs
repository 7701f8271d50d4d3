/*
 * Aims a sword-rain attack. On start it faces the player's facing direction, picks the nearest
 * enemy in line of sight and moves three units above it. Then, while its frame counter is below
 * 120, it spawns a sword about every six frames near that point and gives each sword its spawn
 * position. With no enemy found, the swords fall around the attack's own start position.
 */
using UnityEngine;

public class SwordRainAttack : MonoBehaviour
{
	public Vector3 init_pos;
	public GameObject target;
	
	GameObject nearestEnemy;
	float homingDistance = 25f;
	//=========================
	
	float step;
	float step2;
	
	bool check;
	Vector3 hit_target_pos;
	GameObject hit_target;
	Vector3 homingPos;
	
	GameObject homingTarget;
	
	public GameObject SwordPrefab;
	
	float rdm;
	
	Collider nec;
	
	// Start is called before the first frame update
	void Start(){
		if (MainScr.PlayerObj != null){
			
			Vector3 main_dir = MainScr.PlayerObj.GetComponent<Platformer3D>().facingDirection;
			transform.forward = main_dir;
			
			
			
			
			
			//==================START - Find enemy with collider
			
			// Find nearest target
			CommonEnemy[] enemies = FindObjectsOfType<CommonEnemy>() as CommonEnemy[];
			float dist = 0f;
			float minDist = 0f;
			
			
            
            
			nearestEnemy = null;
			foreach (var e in enemies){
				// Check if distance is valid
				dist = Vector2.Distance(transform.position, e.transform.position);
				

				// Vector2 distances ignore z, so only the x and y separation counts toward the
				// homing range.
				if (dist < homingDistance){
					// Check if you have a line of sight	with it
					Vector3 tp = transform.position; tp.z = 0f;
					Vector3 ep = e.GetComponent<Collider>().bounds.center; ep.z = 0f;
					RaycastHit hit;
					
					// The ray runs on the z = 0 plane and only layer 0 can block it; an enemy
					// counts only when nothing is hit within its distance.
					if (!Physics.Raycast(tp,ep - tp, out hit, dist, 1<<0)){

						//update nearest target if first enemy detected is closer
						if (nearestEnemy == null){
							nearestEnemy = e.gameObject;
							minDist  = Vector2.Distance(transform.position, nearestEnemy.transform.position);
						}else{
							dist = Vector2.Distance(transform.position, e.transform.position);
							if (dist < minDist){
								nearestEnemy = e.gameObject;
								minDist  = Vector2.Distance(transform.position, nearestEnemy.transform.position);
							}
						}
					}
				}
			}
			
			if (nearestEnemy != null){
				homingTarget = nearestEnemy;
				
				homingPos = nearestEnemy.transform.position;

				nec = nearestEnemy.GetComponent<Collider>();
				if (nec != null){
					homingPos = nec.bounds.center;
				}
				transform.position = new Vector3(homingPos.x, homingPos.y + 3f, transform.position.z);

			}else{
			// Fall back to the current position
				homingPos = transform.position;
				
			}
			
			//================END -  check target
		}
		
	}
	
	void FixedUpdate(){
		if (!MainScr.isGlobalPaused()){
			step += 60f*Time.deltaTime;
			// step counts frames at 60 per second, so spawning stops after about two seconds;
			// step2 resets after each spawn to space the swords.
			if (step > 0f && step < 120){
				step2 += 60f*Time.deltaTime;
				if (step2 > 6f){
					if (nearestEnemy != null){
						homingTarget = nearestEnemy;
				
						homingPos = nearestEnemy.transform.position;

						
						// Reuses the collider cached at start, so the swords follow the enemy's
						// collider centre as it moves.
						if (nec != null){
							homingPos = nec.bounds.center;
						}
						transform.position = new Vector3(homingPos.x, homingPos.y+3f, transform.position.z);

					
					}
					transform.position = new Vector3(homingPos.x, homingPos.y+3f, transform.position.z);
					
					
					rdm = Random.Range(-1f, 1f);
					GameObject swd = GameObject.Instantiate(SwordPrefab);
					// x shifts by up to one unit, and y jitters within the magnitude of the same
					// random value.
					Vector3 pos = new Vector3(homingPos.x + rdm, homingPos.y+3f - Random.Range(-rdm, rdm), transform.position.z );
					swd.transform.position = pos;
					swd.GetComponent<PlayerSwordRainSwordMovement>().initPos = pos;
					
					step2 = 0f;
					
				}
			}
		}
	}
}
