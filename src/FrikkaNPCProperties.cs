/*
 * Registers this object as the shared Frikka NPC reference, records its starting position and
 * deactivates it until a cutscene activates it; it can also reapply its standard face.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Rendering;

public class FrikkaNPCProperties : BaseNPCProperties
{

	// Use this for initialization
	void Start () 
	{
		_transform = transform;
		MainScr.NPCFrikkaObj = gameObject;
		initPos = transform.position;
		gameObject.SetActive(false);
	}
	
	private void SetStandardFace()
	{
		int target = FaceInstance.GetComponent<FaceAnimation>().StandardFace;
		FaceInstance.GetComponent<FaceAnimation>().SetFace(target);
	}
}
