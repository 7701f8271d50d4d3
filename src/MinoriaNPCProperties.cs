/*
 * Holds scene references for this NPC and manages one sleeping-effect object attached to it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MinoriaNPCProperties : BaseNPCProperties
{
	public GameObject camOffset;
	public GameObject camOffset2;
	public GameObject camOffset3;
	public GameObject camOffset4;

	public ParticleSystem CameraTransitionFX;

	public GameObject ZZZFX;

	public GameObject ZZZinstance;

	public GameObject DB;

	void Start()
	{
		_transform = transform;
		MainScr.NPCMinoriaObj = this.transform.gameObject;
		initPos = transform.position;
		// It registers itself in MainScr.NPCMinoriaObj and records its start position before
		// hiding, so it stays reachable while inactive.
		this.transform.gameObject.SetActive(false);
	}

	public void ControlDynamicBone(bool act)
	{
		DB.transform.gameObject.SetActive(act);
	}

	void SpawnZZZ()
	{
		// At most one effect exists at a time, parented with its world position kept and placed
		// 0.25 right and 1.5 up.
		if (ZZZinstance == null)
		{
			ZZZinstance = Instantiate(ZZZFX) as GameObject;
			ZZZinstance.transform.SetParent(transform, true);
			ZZZinstance.transform.position = new Vector3(transform.position.x + 0.25f, transform.position.y + 1.5f, transform.position.z);
		}
	}

	void DespawnZZZ()
	{
		if (ZZZinstance != null)
		{
			// After destruction, Unity's null check treats ZZZinstance as null, so SpawnZZZ can
			// create a fresh one.
			Destroy(ZZZinstance.gameObject);
		}
	}
}
