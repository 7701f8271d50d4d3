using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets NPC facing along X only; the object needs BaseNPCProperties.
/// </summary>
public class DialogueNPCFacing : DialogueAction
{
	private GameObject targetObj;
	private float facing;
	
	public DialogueNPCFacing(GameObject target, float f = -1f)
	{
		this.targetObj = target;
		this.facing = f;
	}
	
	public override void start()
	{
		targetObj.GetComponent<BaseNPCProperties>().facingDirection = new Vector3(this.facing, 0 , 0);
		this.manager.next(false, false);
	}
}
