/*
 * Bobs the object vertically: step grows by 60 per second, and each time it passes 30 (about every
 * half second) the y offset toggles between 0 and 5.
 */
using UnityEngine;

public class DialogueCornerSign : MonoBehaviour {

	public int offset;
	public float step;

	Vector3 init_pos;
	// Use this for initialization
	void Start () {
		init_pos = transform.localPosition;
	}

	void FixedUpdate(){
		step += 60*Time.deltaTime;

		if(step > 30){
			if(offset == 0){
				offset = 5;
			}else{
				offset = 0;
			}
			step = 0;
		}

		transform.localPosition = new Vector3 (transform.localPosition.x,init_pos.y + offset,transform.localPosition.z);
	}
}
