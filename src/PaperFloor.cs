/*
 * Raises a particle effect from 5 units below this object up to it while the player is within 4
 * units in the x-y plane. With triggersOnlyOnce false, the effect stops and drops back once the
 * player leaves.
 */
using UnityEngine;
public class PaperFloor : MonoBehaviour
{
	public ParticleSystem visual;
	public bool triggersOnlyOnce = true;
	private Vector3 dist;
	private Renderer rend;

	void Start()
	{
		visual.transform.position = new Vector3(transform.position.x, transform.position.y - 5, transform.position.z);	
	}

	void CheckDistanceToPlayer()
	{
		dist = transform.position - MainScr.PlayerObj.transform.position;
		dist.z = 0;
	}

	
	void FixedUpdate()
	{
		if(!MainScr.isGlobalPaused())
		{
			MomoUpdate();
		}
	}

	void MomoUpdate()
	{
		CheckDistanceToPlayer();
		float xDist = 4;
		if(dist.sqrMagnitude < xDist*xDist)
		{
			// Inside FixedUpdate, deltaTime is the fixed step, so at 0.02 s the effect closes 30%
			// of the gap each step.
			visual.transform.position = Vector3.Lerp(visual.transform.position, transform.position, 15*Time.deltaTime);
			if(!visual.isEmitting)
				visual.Play();
		}
		else if(!triggersOnlyOnce)
		{
			visual.Stop();
			visual.transform.position = new Vector3(transform.position.x, transform.position.y - 5, transform.position.z);	
		}
	}
}
