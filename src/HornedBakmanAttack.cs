/*
 * Short-lived rising attack. Start plays its sound and a vertical shake. FixedUpdate then lifts it
 * above its spawn by an offset that starts at 2 and grows 30 per second. It is destroyed once step
 * passes 15, about a quarter second.
 */
using UnityEngine;

public class HornedBakmanAttack : MonoBehaviour
{
	public AudioClip sfx;

	private float step;
	private Vector3 initPos;
	private float moveSpd = 2f;
	// Use this for initialization
	void Start ()
	{//Play sound
		this.initPos = this.transform.position;
		MainScr.audioHandler.PlayOneShot(this.GetComponent<AudioSource>(), sfx, AudioHandler.AudioType.SFX, false, true, 0f);
		CameraScript.VerticalshakeScreen (30, 25, 0, 30);
	}
	
	void FixedUpdate ()
	{
		if (!MainScr.isGlobalPaused()) {
			this.step += 60f * Time.deltaTime;
			if(this.step > 15f)
			{
				//Destroy attack
				Destroy(this.gameObject);
			}
			moveSpd += 30 * Time.deltaTime;
			this.transform.position = new Vector3 (initPos.x, initPos.y +  moveSpd, initPos.z);
		}
	}
}
