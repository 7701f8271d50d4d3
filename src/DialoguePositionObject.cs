using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Moves an object in X and Y; its own Z is kept.
/// </summary>
public class DialoguePositionObject : DialogueAction
{
	private GameObject obj;
	private Vector3 position;
	
	public DialoguePositionObject(GameObject p, Vector3 pos)
	{
		this.obj = p;
		this.position = pos;
	}
	
	public override void start()
	{
		obj.transform.position = new Vector3(this.position.x, this.position.y, obj.transform.position.z);
		this.manager.next(false, false);
	}
}
