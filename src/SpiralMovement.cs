/*
 * Moves the object in an expanding spiral once a delay, counted in frames at 60 per second, has
 * passed, each object starting at 90 degrees times its id.
 */
using UnityEngine;

public class SpiralMovement : MonoBehaviour
{
	public int id;
	
	//-------
	
	public float radius = 5f;
	public float radiusIncrease = 0.01f;
	public float angleSpeed;
	
	float angle;
	
	public float delay;
	float step;
	
	Vector3 initPos;
	// Start is called before the first frame update
	void Start(){
		angle = 90f*id;
		
		initPos = transform.position;
		
		
	}
	
	void FixedUpdate(){
		if (!MainScr.isGlobalPaused()){
			step += 60f * Time.deltaTime;
			if (step > delay){
			
				angle += angleSpeed  * 60f * Time.deltaTime;
				
				radius += radiusIncrease * 60f * Time.deltaTime;
				
				// Offsets are added to the current local position each step rather than to
				// initPos, so they accumulate into the spiral.
				transform.localPosition = new Vector3(transform.localPosition.x + Mathf.Cos(angle * Mathf.PI/180f) * radius,transform.localPosition.y - Mathf.Sin(angle * Mathf.PI/180f) * radius, transform.localPosition.z);
			}
		}
	}
}
