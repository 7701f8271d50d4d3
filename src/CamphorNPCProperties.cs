/*
 * Registers this object as the global Camphor NPC, records its start position and hides it until a
 * cutscene activates it. React shows a heart effect and an exclamation emote one time only.
 */
using UnityEngine;

public class CamphorNPCProperties : BaseNPCProperties
{
	public ParticleSystem HeartFX;
	public GameObject ExclamationFX;
	public GameObject ExclamationInstance;
	public bool reactedToBone;

	void Start()
	{
		_transform = transform;
		MainScr.NPCCamphorObj = this.transform.gameObject;
		initPos = _transform.position;		
		transform.gameObject.SetActive(false);
	}
	
	public void React()
	{
		// reactedToBone is never cleared here, so later calls do nothing.
		if (!reactedToBone)
		{
			SpawnEmote();
			HeartFX.Play();
			reactedToBone = true;
		}
	}
	
	void SpawnEmote()
	{
		// The emote is spawned at most once, 0.25 units to the right of and 2 units above the NPC.
		// It is parented to the NPC so it follows her.
		if (ExclamationInstance == null)
		{
			ExclamationInstance = GameObject.Instantiate(ExclamationFX) as GameObject;
			ExclamationInstance.transform.SetParent(transform, true);
			ExclamationInstance.transform.position = new Vector3(transform.position.x + 0.25f, transform.position.y + 2f, transform.position.z);
		}
	}

	void DespawnEmote()
	{
		if (ExclamationInstance != null)
		{
			GameObject.Destroy(ExclamationInstance.gameObject);
		}
	}
}
