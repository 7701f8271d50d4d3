/*
 * Talking stops the player's movement and enables the HotSpringCutscene behaviour and BoxCollider
 * on the scene object found by the name Hot Spring Cutscene.
 */
using UnityEngine;

public class HotSpringsNPC : BaseNPC
{
	private void ActivateCutscene()
	{
		this.Cutscene = GameObject.Find("Hot Spring Cutscene");
		this.Cutscene.transform.gameObject.GetComponent<HotSpringCutscene>().enabled = true;
		this.Cutscene.transform.gameObject.GetComponent<BoxCollider>().enabled = true;
	}

	public override void OnTalk()
	{
		this.p3d.ClearVelocities(true);
		this.ActivateCutscene();
	}

	public GameObject Cutscene;
	public bool spawnedDia;
}
