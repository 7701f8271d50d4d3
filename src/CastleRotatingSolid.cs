/*
 * Turns the object a further 90 degrees about its local z axis with an elastic tween, and plays a
 * sound each time its timer passes frequency. Without loop it turns only once and then stops.
 */
using UnityEngine;

public class CastleRotatingSolid : MonoBehaviour
{
	public float step;
	public float frequency;
	public bool loop = true;
	private bool active = true;

	private float angle;
	private BoxCollider bc;
	private Quaternion initRot;
	public AudioClip sfx;
	private AudioSource source;
	static OnComplete bm;

	// Use this for initialization
	void Start ()
	{
		source = GetComponent<AudioSource>();
		bc = GetComponent<BoxCollider>();
		initRot = transform.localRotation;
	}
	
	void FixedUpdate()
	{
		if (!MainScr.isGlobalPaused())
		{
			MomoUpdate();
		}
	}

	void MomoUpdate ()
	{
		if (active)
		{
			step += 60 * Time.deltaTime;
		}
	
		if (step > frequency && active)
		{
			MainScr.audioHandler.PlayOneShot(source, sfx, AudioHandler.AudioType.SFX);

			// Each turn starts from the current angle, so turns add up: 0, then 90, then 180. The
			// tween only writes angle, and the rotation is applied below.
			Tween tween1 = new Tween("elastic", angle, angle + 90f, 45, -5f, 3f, delegate(float v, float t){
				angle = v;
			}, delegate(){
			});
			if (loop)
			{
				step = 0;
			}else{
				active = false;
			}
		}

		// The rotation is rebuilt from initRot plus angle on every tick, so it never drifts from
		// the original orientation.
		Vector3 currentRotation = new Vector3(initRot.eulerAngles.x, initRot.eulerAngles.y, initRot.eulerAngles.z + angle);
		transform.localRotation = Quaternion.Euler(currentRotation);
	}

}
