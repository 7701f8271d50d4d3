/*
 * Turns off quadrant locking on the main camera's CameraScript2D, then advances the dialogue.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueCamQuadrantFalse : DialogueAction
{
	public DialogueCamQuadrantFalse()
	{

	}
	
	public override void start()
	{
		MainScr.CamMotherObj.GetComponent<CameraScript2D>().lockToQuadrants = false;
		this.manager.next(false, false);
	}
}
