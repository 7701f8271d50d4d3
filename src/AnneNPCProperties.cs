/*
 * Registers this NPC as MainScr.NPCAnneObj on Start, records its starting position, then hides it.
 */
using UnityEngine;

public class AnneNPCProperties : BaseNPCProperties {
	public AnneNPCProperties()
	{
		
	}
	
	void Start () {
		_transform = this.transform;
		
		MainScr.NPCAnneObj = this.transform.gameObject;

        initPos = transform.position;
		
		this.transform.gameObject.SetActive(false);
	}
}
