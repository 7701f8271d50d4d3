/*
 * Deactivates the given GameObject, then advances the dialogue without waiting.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueDeactivateObject : DialogueAction
{
	private GameObject obj;
	
	public DialogueDeactivateObject(GameObject p)
	{
		this.obj = p;
	}
	
	public override void start()
	{
		obj.transform.gameObject.SetActive(false);
		this.manager.next(false, false);
	}
}
