/*
 * Destroys the given scene object, which Unity carries out at the end of the frame, then advances
 * the dialogue.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DialogueDestroyObject : DialogueAction
{
	private GameObject prefab;
	
	public DialogueDestroyObject(GameObject p)
	{
		this.prefab = p;
	}
	
	public override void start()
	{
		UnityEngine.Object.Destroy(prefab.transform.gameObject);
		this.manager.next(false, false);
	}
}
