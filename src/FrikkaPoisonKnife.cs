/*
 * Moves a thrown knife in a straight line from its spawn point until it touches something outside
 * a set of excluded component types. On that contact it stops, drops its collider and plays a
 * warning effect. After that a timer runs: past 120 it enables the poison object once, and past
 * 1200 it destroys the knife.
 */
using UnityEngine;

public class FrikkaPoisonKnife : MonoBehaviour
{
	public GameObject		model;
	public GameObject		poisonOBJ;
	public ParticleSystem   warning;
	
	public Vector3 power;
	public AudioClip sfx;
	
	Vector3 moveDirection;
	Vector3 initpos;

	public bool Stopped;
	public bool SpawnedPsn;
	
	BoxCollider	bc;
	
	float step;
	
	public float mirror = 1.0f;

	// Use this for initialization
	void Start () 
	{
		bc = GetComponent<BoxCollider>();
		// Movement is measured from this start point, which is pinned at z -100, and
		// moveDirection.z is kept at 0, so the knife stays at that depth.
		initpos = new Vector3(transform.position.x, transform.position.y, -100);
		MainScr.audioHandler.PlayOneShot(GetComponent<AudioSource>(), sfx, AudioHandler.AudioType.SFX);
		
		model.transform.rotation = Quaternion.LookRotation(power);
	}
	
	// Update is called once per frame
	void FixedUpdate () 
	{
		if (!MainScr.isGlobalPaused())
		{
			if (Stopped == true)
			{
				// The timer only runs after the knife has stopped. At a 0.02 s fixed step it adds
				// 1.2 per tick, so the poison appears after about 100 ticks (two seconds) and the
				// knife is removed after about 1000.
				step += 60.0f * Time.deltaTime;
			}
			
			if (step > 120.0f && SpawnedPsn == false)
			{
				poisonOBJ.transform.gameObject.SetActive(true);
				SpawnedPsn = true;
			}
			
			if (step > 1200.0f) 
				Destroy(gameObject);
			
			// Power is added to the offset each tick, so zeroing power on contact freezes the
			// knife where it is.
			moveDirection.x += power.x * Time.deltaTime * 60.0f;
			
			moveDirection.y += power.y * Time.deltaTime * 60.0f;
			
			moveDirection.z = 0;
			
			transform.position = initpos + moveDirection;
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		// Enemies, geyser traps, the platformer body, player damage and parry objects are passed
		// through; anything else stops the knife, and only the first such contact counts.
		if (!other.GetComponent<CommonEnemy>() && !other.GetComponent<GeyserTrapController>() && !other.GetComponent<Platformer3D>() && !other.GetComponent<PlayerDamage>() && !other.GetComponent<ParryScript>())
		{
			
			if (Stopped == false)
			{
				if (bc != null)
				{
					bc.enabled = false;
					
				}
				
				power = new Vector3(0.0f, 0.0f, 0.0f);
				warning.Play();
				Stopped = true;
			}
		}
	}
}
