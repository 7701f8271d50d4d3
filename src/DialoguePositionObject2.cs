using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Moves an object to the full position, Z included.
/// </summary>
public class DialoguePositionObject2 : DialogueAction
{
	private GameObject obj;
	private Vector3 position;
	
	public DialoguePositionObject2(GameObject p, Vector3 pos)
	{
		this.obj = p;
		this.position = pos;
	}
	
	public override void start()
	{
		obj.transform.position = new Vector3(this.position.x, this.position.y, this.position.z);
		this.manager.next(false, false);
	}
}
