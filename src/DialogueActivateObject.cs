/*
 * Activates the given GameObject when the dialogue reaches it, then advances straight to the next
 * action.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueActivateObject : DialogueAction
{
	private GameObject obj;
	
	public DialogueActivateObject(GameObject p)
	{
		this.obj = p;
	}
	
	public override void start()
	{
		obj.transform.gameObject.SetActive(true);
		this.manager.next(false, false);
	}
}
