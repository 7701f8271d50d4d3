/*
 * Counts how long the rigidbody has been asleep while the game is not paused, and once that count
 * passes despawnTime, detaches and enables its second child before destroying itself; any movement
 * restarts the count.
 */
using UnityEngine;

public class PlayerBone : MonoBehaviour
{
    private float timer = 0;
		public bool despawn = true;
		public float despawnTime = 1;
	
	
	private Rigidbody rb;
	
	void Start()
	{ 
		rb = GetComponent<Rigidbody>();
			
	}
	

    void FixedUpdate()
    {
    
    if (MainScr.isGlobalPaused() == true) {return;}    
    	BoneUpdate();
    }
	

    void BoneUpdate()
    {
	
	if (despawn == false) {return;}
	if (rb.IsSleeping()){
	timer += 60 * Time.deltaTime;
	
	if (timer > despawnTime)
			{
				this.gameObject.transform.GetChild(1).gameObject.SetActive(true);
				this.gameObject.transform.GetChild(1).transform.parent = null;
				Destroy(gameObject);
					
			}
	}
	else 
	{
	timer = 0;
	}
    }
}
