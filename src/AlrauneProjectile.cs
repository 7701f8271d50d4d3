/*
 * Moves a projectile in a straight line. When it touches anything other than an enemy or a camera
 * lock trigger, it stops. A couple of frames later it turns off its collider and visuals and
 * releases a hit effect and an optional poison object into the scene.
 */
using UnityEngine;

public class AlrauneProjectile : MonoBehaviour {

	public bool SpawnPsn;
	bool Destroy;
	float DestroyStep;
	bool DestroyCheck;
	public GameObject DamageCollision;
	public GameObject HitWallFX;
	public float speed;
	public Vector3 targetPos;
	public Vector3 finalDir;
	public GameObject[] ProjectileFx;
	public GameObject PoisonObj;
	public AudioClip sfx;
	AudioSource source;
	BoxCollider bc;

	void Start()
	{
		source = GetComponent<AudioSource>();
		bc = GetComponent<BoxCollider>();
	}
	void FixedUpdate()
	{
		if (!MainScr.isGlobalPaused())
		{
			transform.position += -1 * speed * finalDir * 60 * Time.deltaTime;
			if (Destroy)
			{
				DestroyStep += 60 * Time.deltaTime;
			}
			// DestroyStep counts about 60 per second after impact, so teardown happens a couple of
			// frames later, and DestroyCheck keeps it to a single run.
			if (DestroyStep > 2 && !DestroyCheck)
			{
				DestroySelf();
				DestroyCheck = true;
			}
		}
	}

	void DestroySelf()
	{
		bc.enabled = false;
		MainScr.audioHandler.PlayOneShot(source, sfx, AudioHandler.AudioType.SFX, false, true, 0);
		for (int i = 0; i < ProjectileFx.Length; i++)
		{
			ProjectileFx[i].transform.gameObject.SetActive(false);
		}
		if (DamageCollision != null)
		{
			DamageCollision.transform.gameObject.SetActive(false);
		}
		if (HitWallFX != null)
		{
			HitWallFX.transform.gameObject.SetActive(true);
			// Unparenting leaves the hit effect in the world independently of the projectile.
			HitWallFX.transform.parent = null;
		}
		if (SpawnPsn)
        {
			PoisonObj.transform.gameObject.SetActive(true);
			PoisonObj.transform.parent = null;
        }
	}

	void OnTriggerStay(Collider other)
	{
		if (!other.GetComponent<CommonEnemy>() && !other.GetComponent<triggerCameraQuadrantLock>() && !Destroy)
		{
			speed = 0;
			Destroy = true;
		}
	}
}
