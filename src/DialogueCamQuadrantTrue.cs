/*
 * Turns on quadrant locking on the main camera's CameraScript2D, then advances the dialogue.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueCamQuadrantTrue : DialogueAction
{
	public DialogueCamQuadrantTrue()
	{

	}
	
	public override void start()
	{
		MainScr.CamMotherObj.GetComponent<CameraScript2D>().lockToQuadrants = true;
		this.manager.next(false, false);
	}
}
