/*
 * Wobbles the x and y scale slightly around the starting scale, easing toward random offsets of up
 * to 0.015 that are redrawn whenever a frame counter passes 15, after which the counter restarts
 * at a random value below 10.
 */
using UnityEngine;

public class SpriteJiggle : MonoBehaviour
{
	
	Vector3 initScale;
	Vector2 rng;
	
	float step;
	
	
	float deformSpeed = 0.15f;
	
	// Start is called before the first frame update
	void Start(){
		initScale = transform.localScale;
	}
	
	void FixedUpdate(){
	
		step += 60f*Time.deltaTime;
		if (step > 15f){
			
			rng = new Vector2(Random.Range(0f, 0.015f), Random.Range(0f,0.015f));
			
			step = Random.Range(0, 10f);
		}
		transform.localScale  = Vector3.Lerp(transform.localScale,new Vector3(
				initScale.x + rng.x, 
				initScale.y + rng.y, 
				transform.localScale.z), deformSpeed *60f*Time.deltaTime);
	}
}
