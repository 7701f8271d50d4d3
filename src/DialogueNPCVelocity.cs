using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets NPC velocity; the object needs BaseNPCProperties.
/// </summary>
public class DialogueNPCVelocity : DialogueAction
{
	private GameObject targetObj;
	private float velocityX;
	private float velocityY;
	
	public DialogueNPCVelocity(GameObject target, float vx, float vy)
	{
		this.targetObj = target;
		this.velocityX = vx;
		this.velocityY = vy;
	}
	
	public override void start()
	{
		this.targetObj.GetComponent<BaseNPCProperties>().velocity = new Vector2(this.velocityX, this.velocityY);
		this.manager.next(false, false);
	}
}
